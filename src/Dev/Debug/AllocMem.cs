/*
 * Debug overlay that draws heap use, system memory, frame rate, scene name and the shared
 * publicText string in a box in the top-left corner on every GUI pass; Instance lazily creates one
 * carrier object that survives scene loads.
 */
using System;
using System.Text;
using UnityEngine;

// インゲーム メモリ表示ツール
[ExecuteInEditMode] // エディターでも動くように
public class AllocMem : MonoBehaviour
{
	private static AllocMem instance;	// シングルトンインスタンス
	private int peakAlloc = 0;			// ガベージ含めた最大ヒープメモリ使用量

	// 表示用テキスト
	public static string publicText = String.Empty;
	
	// シングルトンインスタンスを取得
	public static AllocMem Instance()
	{
		if (instance == null)
		{
			GameObject container = new GameObject("AllocMem");
			instance = container.AddComponent<AllocMem>();
			
			DontDestroyOnLoad(container);
		}
		
		return instance;
	}

	// 画面表示
	public void OnGUI()
	{
		int m = (int)GC.GetTotalMemory(false);	// ヒープメモリ使用量
		this.peakAlloc = this.peakAlloc < m ? m : this.peakAlloc;
				
		StringBuilder log = new StringBuilder();
		log.Append("Used Heap Size\t\t\t\t");
		// Heap bytes are divided by 1024 × 1024 to show megabytes with one decimal place.
		log.Append(((float)Profiler.usedHeapSize / (1024.0f * 1024.0f)).ToString("0.0") + " MB / ");
		log.Append(((float)SystemInfo.systemMemorySize).ToString("0.0") + " MB\n");
		log.Append("FPS\t\t\t\t\t\t\t\t");
		// FPS is the reciprocal of the last frame time, so a frame of 0.02 s shows 50.0.
		log.Append((1.0f / Time.deltaTime).ToString("0.0") + " fps\n");
		log.Append("Scene Name\t\t\t\t\t");
		log.Append(Application.loadedLevelName + "\n");
		log.Append("Debug Text\t\t\t\t\t");
		log.Append(publicText + "\n");
		
		GUI.Box (new Rect(5.0f, 5.0f, 310, 68), String.Empty);
		GUI.Label(new Rect(10.0f, 5.0f, 1000.0f, 200.0f), log.ToString());
	}
}
