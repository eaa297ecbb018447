/*
 * Progress bar view that passes the current value as both arguments to the inherited SetPivot and
 * ignores targetValue.
 */
using UnityEngine;

namespace DalriRo.ProgressBar 
{
	public class BarViewPosAnchors : BarViewSizeAnchors 
	{
		public override void UpdateView(float currentValue, float targetValue)
		{
			SetPivot(currentValue, currentValue);
		}
	}
}
