namespace Origami
{
    /// <summary>
    /// 可调网格透明度的 UI (TweenAlphaMesh 统一淡入淡出)
    /// </summary>
    public interface IUIMeshAlpha
    {
        bool IsUseMeshAlpha { get; set; }
        float MeshAlpha { get; set; }
    }
}
