using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FrameworkBase.Utils.Archivers;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// A named attachment whose data is already zipped.
	/// </summary>
	[Serializable]
	public class ZipAttachment
	{
		private string _Name;
		private byte[] _Data;

		/// <summary>
		/// Keeps aData as given, without a copy, and Data returns that same array.
		/// </summary>
		public ZipAttachment(string aName, byte[] aData)
		{
			_Name = aName;
			_Data = aData;
		}

		public string Name { get { return _Name; } }

		public byte[] Data { get { return _Data; } }
	}

	/// <summary>
	/// Zipped attachments of an exception.
	/// </summary>
	[Serializable]
	public class ZipAttachments : IEnumerable
	{
		private List<ZipAttachment> _Items = new List<ZipAttachment>();

		public int Count { get { return _Items.Count; } }

		public void Add(ZipAttachment aAttachment)
		{
			_Items.Add(aAttachment);
		}

		/// <summary>
		/// Zips the data as one entry of the given name and adds it.
		/// </summary>
		public void AddFromByteArray(string aName, byte[] aData)
		{
			// Data holds the zipped bytes, not aData, and aName is both the entry name and the
			// attachment name. ToArray takes the whole stream whatever its position.
			using (MemoryStream source = new MemoryStream(aData))
			using (MemoryStream zipped = ZipUtils.StreamCompress(source, aName))
				Add(new ZipAttachment(aName, zipped.ToArray()));
		}

		public IEnumerator GetEnumerator()
		{
			return _Items.GetEnumerator();
		}
	}
}
