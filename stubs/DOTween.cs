// Stand-in for DOTween: src only names the namespace in using lines.
namespace DG.Tweening { }
