////////////////////////////////////////////////////////////////////////////////
// FileIO.cs
// 
// ファイル制御クラス
////////////////////////////////////////////////////////////////////////////////
// include
////////////////////////////////////////////////////////////////////////////////
using System;
using System.IO;

public class FileIO{

	//=============================================
	// クラス変数
	//=============================================
	private	string	m_strSavePath;

	//=============================================
	// クラスメソッド
	//=============================================
	//----------------------------------------------
	// コンストラクタ
	//----------------------------------------------
	public FileIO(){
		// The save directory is fixed once here. createDirectory, writeBinary and readBinary join
		// it to their argument by plain string concatenation, so they expect a path relative to
		// it.
		m_strSavePath = this.savePath();
	}
	
	//----------------------------------------------
	// 保存パス
	//----------------------------------------------
	private string savePath(){
		//Android 4.3でデータアクセスが失敗している
		return "/data/data/com.OBTAREL.WorldOfOtama/files/";
	}
	
	//----------------------------------------------
	// ディレクトリ作成
	//----------------------------------------------
	public void createDirectory(string strDirectory){
		if (!Directory.Exists(m_strSavePath + strDirectory)){
			// Directory.CreateDirectory also creates any missing parent directories.
			Directory.CreateDirectory(m_strSavePath + strDirectory);
		}
	}
	
	//----------------------------------------------
	// baryテキスト書き込み
	//----------------------------------------------
	public void writeBinary(string strFilePath, byte[] bData){
		Stream f = null;
		BinaryWriter fBin = null;
		try{
			// FileMode.Create truncates an existing file or creates a new one. Any exception is
			// rethrown to the caller after the finally block closes what was opened.
			f = File.Open( m_strSavePath + strFilePath, FileMode.Create, FileAccess.Write );
			fBin = new BinaryWriter(f);
			fBin.Write(bData);
		}catch(Exception){
			throw;
		}finally{
			// Closing the writer also closes the stream. The separate Close on f covers a failure
			// that happens before the writer was created.
			if(fBin != null) fBin.Close();
			if(f != null)    f.Close();
		}
	}

	//----------------------------------------------
	// baryテキスト書き込み
	//----------------------------------------------
	public void writeBinaryPathSpecify(string strFilePath, byte[] bData){
		Stream f = null;
		BinaryWriter fBin = null;
		try{
			// Unlike writeBinary, the path is used as given, without the save directory prefix.
			f = File.Open( strFilePath, FileMode.Create, FileAccess.Write );
			fBin = new BinaryWriter(f);
			fBin.Write(bData);
		}catch(Exception){
			throw;
		}finally{
			if(fBin != null) fBin.Close();
			if(f != null)    f.Close();
		}
	}

	//----------------------------------------------
	// baryテキスト読み込み
	//----------------------------------------------
	public byte[] readBinary(string strFilePath){
		// Returns null on any failure, such as a missing file, and an empty array for a
		// zero-length file. The buffer is sized from the stream length.
		byte[] buffer = new byte[0];
		Stream f = null;
		BinaryReader fBin = null;
		try{
			f = File.Open( m_strSavePath + strFilePath, FileMode.Open, FileAccess.Read );
			fBin = new BinaryReader(f);
			buffer = new byte[f.Length];
			fBin.Read(buffer, 0, buffer.Length);
		}catch(Exception){
			return null;
		}finally{
			if(fBin != null) fBin.Close();
			if(f != null)    f.Close();
		}
		return buffer;
	}

}
