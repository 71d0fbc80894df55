/*
 * Two orientations; Tall is 0 and therefore the default value.
 */
namespace Scripts.Engine.Promotion
{
	public enum BannerOrientation
	{
		Tall,
		Wide
	}
}
