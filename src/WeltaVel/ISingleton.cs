namespace WeltaVel
{
    /// <summary>
    /// 单例接口：创建时 OnInit，释放时 OnRelease
    /// </summary>
    public interface ISingleton
    {
        void OnInit();

        void OnRelease();
    }
}

namespace DesignPattern
{
}
