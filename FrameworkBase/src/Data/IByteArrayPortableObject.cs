namespace FrameworkBase.Data
{
	/// <summary>
	/// An object that travels as a byte array.
	/// </summary>
	public interface IByteArrayPortableObject
	{
		/// <summary>
		/// Restores state from an array that ByteArraySave produced.
		/// </summary>
		void ByteArrayLoad(byte[] aArray);
		byte[] ByteArraySave();
	}
}
