// Stand-in for DOTween's DOTween class: only here so that `using DG.Tweening;` compiles.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
