namespace SdkTools
{
    public class ReporterEventDefine
    {
        /******************游戏内部埋点******************/
        /// <summary>
        /// 游戏时间 A
        /// </summary>
        public const string Play_Time = "Play_Time";

        /// <summary>
        /// 游戏时间 B
        /// </summary>
        public const string Game_Time = "Game_Time";

        /// <summary>
        /// 游戏分数
        /// </summary>
        public const string Game_Grade = "Game_Grade";

        /// <summary>
        /// 游戏排名
        /// </summary>
        public const string Grade_Rank = "Grade_Rank";

        /// <summary>
        /// S游戏击杀数
        /// </summary>
        public const string Grade_Kill = "Grade_Kill";

        /// <summary>
        /// 获得新武器
        /// </summary>
        public const string Grade_Weapon = "Grade_Weapon";

        /// <summary>
        /// 获得金币数
        /// </summary>
        public const string Game_Gold = "Game_Gold";

        /// <summary>
        /// 解锁武器
        /// </summary>
        public const string Unlock_Weapon = "Unlock_Weapon";

        /// <summary>
        /// 解锁角色
        /// </summary>
        public const string Unlock_Role = "Unlock_Role";

        /// <summary>
        /// 修改昵称
        /// </summary>
        public const string Change_Name = "Change_Name";

        /// <summary>
        /// 菜单-更多
        /// </summary>
        public const string Home_Show = "Home_Show";

        /// <summary>
        /// 进入游戏
        /// </summary>
        public const string Game_Show = "Game_Show";

        /// <summary>
        /// 设置UI展示
        /// </summary>
        public const string Setting_Show = "Setting_Show";

        /// <summary>
        /// 签到展示
        /// </summary>
        public const string Sign_Show = "Sign_Show";

        /// <summary>
        /// 角色总览
        /// </summary>
        public const string Changes_Role_Show = "Changes_Role_Show";

        /// <summary>
        /// 武器总览
        /// </summary>
        public const string Changes_Weapon_Show = "Changes_Weapon_Show";

        /// <summary>
        /// 升级UI
        /// </summary>
        public const string Upgrade_Show = "Upgrade_Show";

        /// <summary>
        /// 结算-菜单
        /// </summary>
        public const string Finish_Show = "Finish_Show";

        /// <summary>
        /// 更进一步
        /// </summary>
        public const string Stronger_Show = "Stronger_Show";

        /// <summary>
        /// 签到按钮单倍领取
        /// </summary>
        public const string Sign_Normal_Click = "Sign_Normal_Click";

        /// <summary>
        /// 签到按钮双倍领取
        /// </summary>
        public const string Sign_Further_Click = "Sign_Further_Click";

        /// <summary>
        /// 设置页-音效按钮
        /// </summary>
        public const string Setting_Sound_Click = "Setting_Sound_Click";

        /// <summary>
        /// 设置页-震动按钮
        /// </summary>
        public const string Setting_Shake_Click = "Setting_Shake_Click";

        /// <summary>
        /// 设置页-修改昵称按钮
        /// </summary>
        public const string Speed_Name_Click = "Speed_Name_Click";

        /// <summary>
        /// 设置页-帮助按钮
        /// </summary>
        public const string Speed_Hlep_Click = "Speed_Hlep_Click";

        /// <summary>
        /// 菜单-变得更强
        /// </summary>
        public const string Home_Stronger_Click = "Home_Stronger_Click";

        /// <summary>
        /// 变得更强-开始游戏
        /// </summary>
        public const string Stronger_Play_Click = "Stronger_Play_Click";

        /// <summary>
        /// 变得更强-关闭按钮
        /// </summary>
        public const string Stronger_Close_Click = "Stronger_Close_Click";

        /// <summary>
        /// 更换配色按钮
        /// </summary>
        public const string Changes_Color_Click = "Changes_Color_Click";

        /// <summary>
        /// 角色总览UI
        /// </summary>
        public const string Changes_Role_Click = "Changes_Role_Click";

        /// <summary>
        /// 武器总览UI
        /// </summary>
        public const string Changes_Weapon_Click = "Changes_Weapon_Click";
        /// <summary>
        /// 菜单-开始游戏
        /// </summary>
        public const string Home_Play_Click = "Home_Play_Click";

        /// <summary>
        /// 结束-单倍
        /// </summary>
        public const string Finish_Normal_Click = "Finish_Normal_Click";

        /// <summary>
        /// 结束-双倍
        /// </summary>
        public const string Finish_Further_Click = "Finish_Further_Click";

        /// <summary>
        /// 广告展示 F
        /// </summary>
        public const string Ad_Real_Show = "Ad_Real_Show";

        /// <summary>
        /// 广告完成观看总次数 F
        /// </summary>
        public const string Ad_Video_Success_Times = "Ad_Video_Success_Times";

        /// <summary>
        /// 广告完成失败总次数 F
        /// </summary>
        public const string Ad_Video_Fail_Times = "Ad_Video_Fail_Times";

    }
}
