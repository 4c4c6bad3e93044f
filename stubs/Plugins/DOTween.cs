// Stand-in for the DOTween plug-in: the game only names its namespace (using DG.Tweening), so it holds just the class of that name.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
