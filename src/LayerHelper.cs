using System.Linq;//for aggregate
//
#region pridetor new ui
public class LayerHelper
{
	//OnlyIncluding 仅仅渲染某几层(提高效率)
	//EverythingBut 除特定几层
	public static int OnlyIncluding (params int[] layers)
	{
		return MakeMask (layers);
	}

	public static int EverythingBut (params int[] layers)
	{
		// Bitwise inverse, so an empty list means every layer.
		return ~MakeMask (layers);
	}
  /// <summary>
  /// </summary>
  /// <returns>generate a integer number for CullingMask</returns>
  /// <param name="layers">0-31</param>
	static int MakeMask (params int[] layers)
	{
		// Each layer index from 0 to 31 sets one bit; layers 0 and 5 give 33. No layers gives 0.
		return layers.Aggregate (0, (current, item) => current | (1 << item));
	}
	
	//从当前数里排除几种层
	public static int PickOutLayer (int current, params int[] layers)
	{
		// Clears each given bit; bits that are already clear stay clear.
		return layers.Aggregate (current, (current1, layer) => current1 & ~(1 << layer));
	}
	//在当前数里添加几种层
	public static int AddLayer (int current, params int[] layers)
	{
		return layers.Aggregate (current, (current1, layer) => current1 | (1 << layer));
	}
}
#endregion
