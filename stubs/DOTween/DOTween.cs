// Stand-in for DOTween: only its namespace, which Vehicle.cs imports.
namespace DG.Tweening
{
	public static class DOTween { }
}
