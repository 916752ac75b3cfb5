public enum EventId
{
    Undefine = 0,
    OnStartGame,              //开始游戏
    OnGameOver,               //游戏结束
}
public enum Action
{
    Login = 0,                //玩家登录
    NewLevel,                 //随机生成Level
    RestartLevel,             //重新开始关卡
    Playing,                  //进入主线关卡     
    LoginOut,                 //玩家登出
    PlayAd,                   //播放广告
    PassLevel,                //通关
    Died,                     //死亡
    
}
public static class Define
{
    public const string VERSION = "0.1.5";
    /// <summary>
    /// Placeholder app identifier.
    /// </summary>
    public const string APPID = "YOUR_APP_ID";
    public const string ANDRIOD = "android";
    public const string TAG_SAFE = "safe";         //不掉血区
    public const string TAG_DANGER = "danger";     //可掉血区
    public const string TAG_BOTTOM = "bottom";      //底部
    public const string TAG_ACCELERATE = "accelerate"; //加速区
    /// <summary>
    /// Floors that the speed buff breaks before it ends.
    /// </summary>
    public const int ACCELERATE_FLOOR = 8;          //加速不能低于第8层

    public const float BALL_BORN_X = 6.42f;
    public const float BALL_BORN_Y = 7.46f;
    public const float BALL_BORN_Z = -27.85f;

    /// <summary>
    /// Floors passed in a row after which a landing breaks the floor and a danger piece counts as safe.
    /// </summary>
    public const int BREAK_COUNT = 3;

    public const string RADISH = "luobo";

    public const string BACK_SOUND = "back";
    public const string NORMAL_COLLIDER_SOUND = "normalcollider";
    /// <summary>
    /// The danger hit reuses the normal collision sound.
    /// </summary>
    public const string DANGER_COLLIDER_SOUND = "normalcollider";
    public const string ACCELERATE_SOUND = "accelerate";
    public const string ACCELERATE_BREAK_SOUND = "break";
    public const string EAT_RADISH_SOUND = "radish";
    /// <summary>
    /// Start and victory share the same sound.
    /// </summary>
    public const string GAMESTART_SOUND = "victory";
    public const string GAMEOVER_SOUND = "gameover";
    public const string VICTORY_SOUND = "victory";
}
