using UnityEngine;

namespace PlayerAvatar
{
    /// <summary>
    /// アバター処理の共通定義。
    /// </summary>
    public static class AvatarDefine
    {        
        // アバターのスケルトン名。
        public static readonly string SKELETON_ROOT = "root";

        // リソースパスの定義。
        public static readonly string RESOURCE_PREFAB_PATH = "Character/Prefab/";
        /// <summary>
        /// Like the prefab path, this ends in a slash, so a name is appended directly with no extra
        /// separator.
        /// </summary>
        public static readonly string RESOURCE_TEXTURE_PATH = "Character/Textures/";

        //------------------------------------------------------------------------
        /// <summary>
        /// 身体部のマテリアルの織り方・色の種類ID一覧の定義（毛の生え方等の織りの種類）。
        /// </summary>
        public static readonly int[,] BODY_MATERIAL_TEXTURE_DESIGN_KIND = new int[2, 7] {
            {   
                9999,      // 0：基本肌、体、低
                10099,     // 1：A系肌（小）
                10101,     // 2：A系肌（腿）
                
                10074,     // 3：A系肌（太）
                9999,      // 4：唇		
                9999,      // 5：乳輪	
                4          // 6：ダミー
            },//レフティー用
            {   
                9999,      // 0：基本肌、体、低
                10060,     // 1：A系肌（小）
                10057,     // 2：A系肌（腿）
                
                10029,     // 3：A系肌（太）
                9999,      // 4：唇		
                9999,      // 5：乳輪	
                4          // 6：ダミー
            },//美学用
        };

        /// <summary>身体部のマテリアルの色の種類定義。</summary>
        public static readonly int[,] BODY_MATERIAL_TEXTURE_COLOR_KIND = new int[2, 7] {
            {
                0,             // 0：基本肌、体、低
                40,            // 1：A系肌（小）
                40,            // 2：A系肌（腿）
                
                40,            // 3：A系肌（太）
                40,            // 4：唇		
                0,             // 5：乳輪	
                0              // 6：ダミー
            }, //レフティー用
            {
                0,             // 0：基本肌、体、低
                40,            // 1：A系肌（小）
                40,            // 2：A系肌（腿）
                
                40,            // 3：A系肌（太）
                40,            // 4：唇		
                40,            // 5：乳輪	
                0              // 6：ダミー
            }, //美学用
        };

        //------------------------------------------------------------------------
        // 通常種類の定義。
        private static readonly int DUMMY_MAX = 99999;          // 最大数。

        /// <summary>（通常）髪の毛の種類数</summary>
        public static readonly int HAIR_MESH_KIND = DUMMY_MAX;
        /// <summary>（通常）髪の毛のマテリアルの種類数</summary>
        public static readonly int HAIR_TEXTURE_KIND = 3;

        /// <summary>（通常）頭部の種類数</summary>
        public static readonly int HEAD_MESH_KIND = DUMMY_MAX;

        /// <summary>（通常）鼻の種類数</summary>
        public static readonly int NOSE_MESH_KIND = 1;
        /// <summary>
        /// (通常)顔パーツのマテリアルの種類数。
        /// 0 : 目                    1 : 口                    2 : 目蓋
        /// 3 : 鼻                    4 : まつ毛                5 : 目蓋2
        /// </summary>
        public static readonly int[] FACE_PART_TEXTURE_KIND = new int[] {
            100,   // 0 : 目
            DUMMY_MAX,   // 1 : 口
            DUMMY_MAX,   // 2 : 目蓋
            DUMMY_MAX,   // 3 : 鼻
            DUMMY_MAX,   // 4 : まつ毛
            DUMMY_MAX,   // 5 : 目蓋2
        };

        /// <summary> 背番号の種類数 </summary>
        public static readonly int UNIFORM_NUMBER_KIND = 11;
        /// <summary> 背番号の番号範囲 </summary>
        public static readonly int UNIFORM_NUMBER_MIN = 1;
        /// <summary>
        /// Inclusive upper bound, computed so the range holds exactly UNIFORM_NUMBER_KIND numbers:
        /// 1 + 11 - 1 = 11, giving numbers 1 through 11. Static readonly fields are initialized in
        /// textual order, so this line must stay below UNIFORM_NUMBER_MIN and UNIFORM_NUMBER_KIND.
        /// If it moved above them, it would read both as 0 and become -1.
        /// </summary>
        public static readonly int UNIFORM_NUMBER_MAX = UNIFORM_NUMBER_MIN + UNIFORM_NUMBER_KIND-1;
        

        //------------------------------------------------------------------------
        ///  FnPを使わないチーム選択用。
        /// バーコードで呼び出された場合の種類数を定義。
        /// いわゆるリストの最大値。
        
        /// <summary>（バーコード）髪の毛の種類数</summary>
        public static readonly int BARCODE_HAIR_MESH_KIND = 10;

        /// <summary>（バーコード）頭部の種類数</summary>
        public static readonly int BARCODE_HEAD_MESH_KIND = 2;
        /// <summary>
        /// (バーコード)顔パーツのマテリアルの種類数。
        /// 0 : 目                    1 : 口                    2 : 目蓋
        /// 3 : 鼻                    4 : まつ毛                5 : 目蓋2
        /// </summary>
        public static readonly int[] BARCODE_FACE_PART_TEXTURE_KIND = new int[] {
            9,   // 0 : 目
            7,   // 1 : 口
            10,   // 2 : 目蓋
            11,   // 3 : 鼻
            10,   // 4 : まつ毛
            7,   // 5 : 目蓋2
        };

        //------------------------------------------------------------------------
        /// <summary>アウェイユニフォームのフィールドプレイヤー用の肩部アイコンのマテリアルの番号。</summary>
        public static readonly int AWAY_UNIFORM_FIELD_SHIRT = 15;

        /// <summary>アウェイユニフォームのキーパー用の肩部アイコンのマテリアルの番号。</summary>
        public static readonly int AWAY_UNIFORM_KEEPER_SHIRT = 0;

        /// <summary>アウェイユニフォームのパンツのマテリアルの番号。</summary>
        public static readonly int AWAY_UNIFORM_PANTS = 0;
    }
}
