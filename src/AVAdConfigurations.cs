using System.Linq;
using UnityEngine;

/*************************************************************************
Ad Configurations are used to align an ad to the desired part of the screen.

	eAdConfigTop	   - Advert will span the width of the screen at the top of it
	eAdConfigBottom	   - Advert will span the width of the screen at the bottom of it
	eAdConfigLeft	   - Advert will fill the height of the screen on the left side of it
	eAdConfigRight	   - Advert will fill the height of the screen on the right side of it
	eAdConfigCenter	   - Advert will be centered on the screen horizontally and vertically

	The next section uses a combination of bits to allow two configurations at the same time

	eAdConfigBottomLeft   - Constructed from eAdConfigBottom | eAdConfigLeft
	eAdConfigBottomRight  - Constructed from eAdConfigBottom | eAdConfigRight
	eAdConfigBottomCenter - Constructed from eAdConfigBottom | eAdConfigCenter
	eAdConfigTopLeft      - Constructed from eAdConfigTop | eAdConfigLeft
	eAdConfigTopRight     - Constructed from eAdConfigTop | eAdConfigRight
	eAdConfigTopCenter    - Constructed from eAdConfigTop | eAdConfigCenter

**************************************************************************/

public enum AVAdPositionConfiguration {
	/// <summary>
	/// Each base value must stay a single distinct bit, or the combined members below would
	/// collide.
	/// </summary>
	eAdConfigTop     = 1,			    // 0001
	eAdConfigBottom  = 2,			    // 0010
	eAdConfigLeft    = 4,			    // 0100
	eAdConfigRight   = 8,			    // 1000
	eAdConfigCenter  = 16,			    // 1_0000
    /// <summary>
    /// Combined members are bitwise ORs, e.g. BottomLeft is 2 | 4 = 6, so test for one side with a
    /// mask, not with equality.
    /// </summary>
    eAdConfigBottomLeft = eAdConfigBottom | eAdConfigLeft,
    eAdConfigBottomRight = eAdConfigBottom | eAdConfigRight,
    eAdConfigBottomCenter = eAdConfigBottom | eAdConfigCenter,
    eAdConfigTopLeft = eAdConfigTop | eAdConfigLeft,
    eAdConfigTopRight = eAdConfigTop | eAdConfigRight,
    eAdConfigTopCenter = eAdConfigTop | eAdConfigCenter
}
