// Stand-in for libraries src/ names only in using lines: DOTween (DG.Tweening), xLua (XLua) and
// Unity's AOT attributes (AOT). C# rejects `using X;` for a namespace that holds no type, so each
// namespace gets one internal empty placeholder type; nothing uses them.
namespace DG.Tweening { internal static class NamespacePlaceholder { } }
namespace XLua { internal static class NamespacePlaceholder { } }
namespace AOT { internal static class NamespacePlaceholder { } }
