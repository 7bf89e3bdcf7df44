namespace CG
{
    //资源位置 Resources:包内Resources Stream:持久化目录(更新)优先, 再StreamingAssets
    public enum NResPathType
    {
        Resources,
        Stream,
    }
}
