/*
 * Handles the user's consent to notifications. Consent state is read from and written to save
 * data. Because IsPermitted returns true, ShowUserAgreementDialog currently answers "yes" to its
 * callback straight away. The dialog path stores the answer, turns on remote and local
 * notifications on agreement, then saves.
 */
using System;
using UnityEngine;

internal static class NotificationManager
{
    public const int USER_AGREEMENT_INITIAL     = 0;    //初期状態
    public const int USER_AGREEMENT_AGREED      = 1;    //許可
    public const int USER_AGREEMENT_DECLINED    = 2;    //拒否

    public static bool IsInitial
    {
        get { return ( SaveDataManager.Data.notificationAgreement == USER_AGREEMENT_INITIAL ); }
    }

    /// <summary>
    /// Fixed to true, so the first branch of ShowUserAgreementDialog is the one taken.
    /// </summary>
    public static bool IsPermitted
    {
        get { return (true); }   //初期値は許可しているものとして
    }

    public static bool IsForbidden
    {
        get { return (false); }  //初期値は許可しているものとして
    }

    public static void ShowUserAgreementDialog( Dialog.Callback callback = null )
    {
        //初期値は許可しているものとして
        if( IsPermitted )
        {
            // The callback gets a null dialog and result 1, as if Yes were pressed. Nothing is
            // written to save data on this path.
            var dialog = (Dialog)null;
            var result = 1;
            if( callback != null )
            {
                callback.Invoke( dialog, result );
            }

            return;
        }
        else
        {
            //ダイアログを表示
            DialogManager.Instance.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_NOTIFICATION_AGREEMENT" ),
                SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                delegate( Dialog dialog, int result )
                {
                    // Only result 1 counts as agreement. Any other result is stored as declined.
                    int notificationAgreement = ( result == 1 ) ? USER_AGREEMENT_AGREED : USER_AGREEMENT_DECLINED;
                    SaveDataManager.Data.notificationAgreement = notificationAgreement;
                    if( notificationAgreement == USER_AGREEMENT_AGREED )
                    {
                        //リモート通知を許可する
                        ActivateRemoteNotifications();
                        
                        //ローカル通知も許可する
                        SaveDataManager.Data.localNotificationFlag = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "LOCAL_NOTIFICATION_DEFAULT_FLAG" ).intValue;
                    }
                    // The answer is saved either way, so the initial state is left after one
                    // response.
                    SaveDataManager.Save();

                    if( callback != null )
                    {
                        callback.Invoke( dialog, result );
                    }

                    return;
                }
            );
        }
    }

    //リモート通知が有効化された時の反応を記述
    private static void ActivateRemoteNotifications()
    {
        //Googleplay Serviceに一番最初にデバイストークンを作らせて登録させるためのモノ。
        //ここを書くのサボると、次回ここが実行するまでローカル通知以外はPUSH出ない。

        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass gcmClass = LoginScene.getGcmClass();
            AndroidJavaObject activity = LoginScene.getActivity();
            if( activity != null && gcmClass != null )
            {
                try
                {
                    // Runs only on Android, when both the activity and the class were obtained.
                    // Any exception from the Java call is swallowed.
                    gcmClass.CallStatic( "runGCM", activity );
                }
                catch( Exception )
                {
                    //なにもしない
                }
            }
        }
    }
    
}
