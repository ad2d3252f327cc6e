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
			ImageCollection r1 = new ImageCollection();
			using (Stream r2 = aType.Assembly.GetManifestResourceStream(aType, aType.Name + ".png"))
			using (Bitmap r3 = new Bitmap(r2))
			{
				for (int r4 = 0; r4 + aSize.Width <= r3.Width; r4 += aSize.Width)
					r1.Images.Add(r3.Clone(new Rectangle(r4, 0, aSize.Width, aSize.Height), r3.PixelFormat));
			}
			return r1;
		}
	}
}
