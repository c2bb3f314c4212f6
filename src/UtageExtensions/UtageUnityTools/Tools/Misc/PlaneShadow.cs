/*
 * Draws simple blob shadows by instancing one prefab from Resources that is loaded lazily and
 * cached in a static field. Each instance carrying this component snaps every frame to height
 * DROP_COORD_Y, either under its parent (a character) or, for the instance named BallShadow, under
 * the tracked ball transform. setReceiver gives ground materials a render queue below the default
 * geometry queue. The cached prefab also works as an on/off switch: Update does nothing while it
 * is null, and terminate destroys all shadows and clears it.
 */
using UnityEngine;

// シャドウを自作
public class PlaneShadow : MonoBehaviour {
    private const int RENDER_QUEUE_GEOMETRY = 2000;
    private const int GROUND_RENDER_QUEUE = RENDER_QUEUE_GEOMETRY - 10;  // 範囲外だとキャラよりも奥になってしまう

    // ボールのShadowの位置
    private const string PREFAB_PATH = "PlaneShadow/PlaneShadow";
    private const string BALL_SHADOW_NAME = "BallShadow";
    private const float BALL_SCALE_FACTOR = 0.5f;
    private const float DROP_COORD_Y = 0.0f;     // 投射面の高さ＝モデルの原点とする
    private static Transform sBallTransform;

    private static UnityEngine.Object sPlaneShadowPrefab = null;

    // ライトの設定を変更
    public static void changeLight() {
        // Every light in the scene is forced to per-vertex lighting.
        Light[] light = (Light[])FindObjectsOfType(typeof(Light));

        // ライトを頂点ライティングに変更
        foreach (Light obj in light) {
            obj.renderMode = LightRenderMode.ForceVertex; // NOTE:ライトマップが有効でないと結構重い処理なのでForceVertexで対応
        }
    }

    // 影のレンダリング順を地面に設定する
    public static void setReceiver(string objectName) {
        UnityEngine.Object[] list = FindObjectsOfType(typeof(GameObject));

        foreach (UnityEngine.Object obj in list) {
            // Every GameObject with this exact name is matched, and only its first material's
            // queue changes; 1990 draws before objects at the default queue 2000.
            if (obj.name.Equals(objectName)) {
                GameObject go = (GameObject)obj;
                Material[] mats = go.renderer.materials;
                // キャラクタの影の後に地面を描く事で、影を下の地面から透かして表示する
                mats[0].renderQueue = GROUND_RENDER_QUEUE;
            }
        }
    }    

    // ボールに影をつける -> ボールは原点だと潜るため、特殊対応としてます
    public static void setBallCaster(string objectName) {
        GameObject obj = GameObject.Find(objectName);
        if (null != obj) {
            // The ball shadow is not parented; Update finds it by its name, and its scale is
            // halved. Only one ball transform is kept, so a second call replaces the tracked ball.
            GameObject go = (GameObject)Object.Instantiate(loadPrefab());
            go.name = BALL_SHADOW_NAME;
            go.transform.localScale *= BALL_SCALE_FACTOR;
            sBallTransform = obj.transform;
        }
    }

    // ============ 影の生成とライフサイクル ============

    // キャラクタに影をつける
    public static void setCaster(GameObject player, string jointNodeName) {
        GameObject go = (GameObject)Object.Instantiate(loadPrefab());
        // Parented to the character, so Update places it at the parent's x and z.
        go.transform.parent = player.transform;
    }

    // 影の破棄
    public static void terminate() {
        if (null != sPlaneShadowPrefab) {
            // Runs only if the prefab was ever loaded; it destroys every PlaneShadow in the scene
            // and resets both statics, so Update stops on any survivors.
            UnityEngine.Object[] list = FindObjectsOfType(typeof(PlaneShadow));
            foreach (UnityEngine.Object obj in list) {
                Destroy(((PlaneShadow)obj).gameObject);
            }
            sPlaneShadowPrefab = null;
            sBallTransform = null;
        }
    }

    // プレハブ取得
    private static UnityEngine.Object loadPrefab() {
        // Loaded once and reused for every later shadow until terminate clears it.
        if (null == sPlaneShadowPrefab) {
            sPlaneShadowPrefab = (UnityEngine.Object)Resources.Load(PREFAB_PATH);
        }
        return sPlaneShadowPrefab;
    }

    // 更新 / Vector3.zeroを使わないのは、原点が変わっている等あるので☆
    public void Update() {
        if (null == sPlaneShadowPrefab) {
            return;
        }
        // The ball shadow is told apart only by its name, so renaming the instance would make it
        // follow its parent instead.
        if (name.Equals(BALL_SHADOW_NAME)) {
            if (null != sBallTransform) {
                Vector3 pos = sBallTransform.position;
                // Height is flattened to the projection plane while x and z follow the tracked
                // object.
                pos.y = DROP_COORD_Y;
                transform.position = pos;
            }
        } else if (null != transform.parent) {
            Vector3 pos = transform.parent.transform.position;
            pos.y = DROP_COORD_Y;
            transform.position = pos;
        }
    }
}
