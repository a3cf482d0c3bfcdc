namespace GameMain
{
    /// <summary>
    /// 模型事件：与 EntityManager、XActionDie、XActionKill 发出的编号一致
    /// </summary>
    public enum Enum_EvtModel
    {
        OnSBDead = 1200,
    }

    /// <summary>
    /// 界面事件
    /// </summary>
    public enum Enum_Evt
    {
        OnPlayerCD = 2000,
        OnUIShow = 3000,
    }

    public enum EVENT_TYPE
    {
        CREATE_PLAYER_FINISHED = 1000,
        MAINPLAYER_ISINIT = 3001,
    }

    /// <summary>
    /// 阵营：0 中立，1 玩家
    /// </summary>
    public enum E_CAMP_TYPE
    {
        RIDE = 2,
    }

    /// <summary>
    /// 窗口编号，名字即窗口类名
    /// </summary>
    public enum FUIID
    {
        FUIWindGame,
        FUIWindFabaoPop,
    }

    /// <summary>
    /// 界面刷新：地图、波次、剩余敌人、本波总数
    /// </summary>
    public delegate void UpdateUIChange(int CurrentMap, int CurrentBo, int listEnemyCount, int MonsterCount);
}
