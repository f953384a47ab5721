using UnityEngine;

namespace AltaRex
{
    //購入結果ステータス
    public enum PurchaseStatus
    {
        /// <summary>
        /// WAITING is -1 so it sits outside the result codes 0 to 2 and marks that no result has
        /// arrived yet.
        /// </summary>
        PURCHASE_WAITING = -1, //購入基準ステータス
        PURCHASE_SUCCEDED = 0, //成功
        PURCHASE_CANCELLED = 1,//ユーザによるキャンセル
        PURCHASE_FAILED = 2,//失敗

    }

    //バージョンチェック情報
    public struct VersionData
    {
        public string m_updateDescription;				//アップデート説明
        public string m_urlLink;							//アプリストア設定
    }


}
