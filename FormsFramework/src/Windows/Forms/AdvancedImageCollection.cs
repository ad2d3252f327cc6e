using System;
using System.Drawing;
using System.IO;
using DevExpress.Utils;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Image collections from image strips embedded beside the types that use them.
	/// </summary>
	public static class AdvancedImageCollection
	{
		/// <summary>
		/// Cuts the embedded strip "&lt;namespace of aType&gt;.&lt;aType.Name&gt;.png" into tiles of aSize, left to right.
		/// </summary>
		public static ImageCollection ImageCollectionGet(Type aType, Size aSize)
		{
			ImageCollection rImageCollection = new ImageCollection();
			using (Stream rStream = aType.Assembly.GetManifestResourceStream(aType, aType.Name + ".png"))
			using (Bitmap rStrip = new Bitmap(rStream))
			{
				// Only whole tiles are taken, and a remainder narrower than aSize.Width is
				// dropped. A 100-pixel strip cut at 32 gives tiles at x = 0, 32 and 64.
				for (int rX = 0; rX + aSize.Width <= rStrip.Width; rX += aSize.Width)
					rImageCollection.Images.Add(rStrip.Clone(new Rectangle(rX, 0, aSize.Width, aSize.Height), rStrip.PixelFormat));
			}
			return rImageCollection;
		}
	}
}
