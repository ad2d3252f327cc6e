/*
 * Tests the framework's keyed collections: sorted and unsorted NameValueCollectionEx, and
 * KeyValueCollectionEx with numeric keys. It checks the exceptions for duplicate, missing and
 * out-of-range access. It also runs round trips through byte arrays, plain and zipped, and through
 * XmlSerializer. After each round trip it checks that the loaded collection still works for Add,
 * Remove, Count, Values and enumeration.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FrameworkBase.Collections;
using FrameworkBase.Data;
using FrameworkBase.Exceptions;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class CollectionsTests
	{
		/// <summary>
		/// A CompressionLevel of 9 makes ByteArraySave compress. The zipped round trip detects this
		/// by the trailing flag byte and the ZIP signature.
		/// </summary>
		[Serializable]
		public class ZippedCollection : NameValueCollectionEx
		{
			protected override int CompressionLevel { get { return 9; } }
		}

		private static string[] Keys(CollectionBaseEx aCollection)
		{
			return aCollection.Keys.Cast<object>().Select(k => k.ToString()).ToArray();
		}

		[Test]
		public void SortedAndUnsortedCollections()
		{
			NameValueCollectionEx sorted = new NameValueCollectionEx(2);
			foreach (string key in new[] { "delta", "alpha", "charlie", "bravo", "echo" })
				sorted.Add(key, key.ToUpper());
			// The keys come back in order, although they were added as delta, alpha, charlie,
			// bravo, echo.
			Assert.AreEqual(new[] { "alpha", "bravo", "charlie", "delta", "echo" }, Keys(sorted));
			Assert.AreEqual("CHARLIE", sorted["charlie"]);
			object value;
			Assert.IsTrue(sorted.Find("echo", out value));
			Assert.AreEqual("ECHO", value);
			sorted.Remove("bravo");
			Assert.IsFalse(sorted.Contains("bravo"));
			Assert.AreEqual(4, sorted.Count);
			// In a sorted collection the index given to Insert is not kept: zulu, inserted at 0,
			// still ends up last in key order.
			sorted.Insert(0, "zulu", "ZULU");
			Assert.AreEqual(new[] { "alpha", "charlie", "delta", "echo", "zulu" }, Keys(sorted));
			Assert.AreEqual("ZULU", sorted["zulu"]);

			NameValueCollectionEx unsorted = new NameValueCollectionEx { Sorted = false };
			unsorted.Add("b", 2);
			unsorted.Add("a", 1);
			// With Sorted false, Add appends and Insert at 0 puts c in front, giving c, b, a;
			// Values follow the same order.
			unsorted.Insert(0, "c", 3);
			Assert.AreEqual(new[] { "c", "b", "a" }, Keys(unsorted));
			CollectionAssert.AreEqual(new object[] { 3, 2, 1 }, unsorted.Values);

			KeyValueCollectionEx numbers = new KeyValueCollectionEx();
			numbers.Add(30, "thirty");
			numbers.Add(10, "ten");
			numbers.Add(20, "twenty");
			// Numeric keys are ordered as numbers (10, 20, 30) and only turned into strings by the
			// Keys helper.
			Assert.AreEqual(new[] { "10", "20", "30" }, Keys(numbers));
			Assert.AreEqual("twenty", numbers[20]);
			Assert.IsFalse(numbers.Contains(40));
		}

		[Test]
		public void DuplicateMissingAndOutOfRange_Throw()
		{
			NameValueCollectionEx names = new NameValueCollectionEx();
			names.Add("a", 1);
			names.Add("b", 2);
			Assert.Throws<ExceptionFramework>(() => names.Add("a", 3));
			ExceptionFramework missing = Assert.Throws<ExceptionFramework>(() => { object o = names["z"]; });
			// The message for a missing key lists the keys that do exist.
			StringAssert.Contains("Keys = {a, b}", missing.Message);
			// Index 2 is one past the last of the two entries, so the IList indexer throws the
			// out-of-range exception.
			Assert.Throws<ExceptionFrameworkArgumentOutOfRange>(() => { object o = ((IList)names)[2]; });
			// Insert at 5 is beyond Count 2 and throws the same out-of-range exception.
			Assert.Throws<ExceptionFrameworkArgumentOutOfRange>(() => ((IList)names).Insert(5, new DictionaryEntry("c", 3)));
		}

		[Test]
		public void XmlSerializableBase_BinaryZippedAndXmlRoundTrips()
		{
			NameValueCollectionEx plain = new NameValueCollectionEx();
			plain.Add("server", "smtp.example.com");
			plain.Add("port", 25);
			byte[] bytes = ((IByteArrayPortableObject)plain).ByteArraySave();
			// The last byte of the saved array flags compression: 0 here, and 1 for the zipped
			// collection below.
			Assert.AreEqual(0, bytes[bytes.Length - 1]);
			NameValueCollectionEx copy = new NameValueCollectionEx();
			((IByteArrayPortableObject)copy).ByteArrayLoad(bytes);
			// Loaded keys are sorted again, so port comes before server.
			Assert.AreEqual(new[] { "port", "server" }, Keys(copy));
			Assert.AreEqual(25, copy["port"]);
			copy.Add("user", "anna");
			Assert.AreEqual(new[] { "port", "server", "user" }, Keys(copy), "the loaded collection is itself");
			Assert.AreEqual(3, copy.Count);
			Assert.AreEqual(3, copy.Cast<object>().Count());
			copy.Remove("port");
			// After port is removed, Values hold the server and user values in key order.
			Assert.AreEqual(new object[] { "smtp.example.com", "anna" }, copy.Values.Cast<object>().ToArray());
			Assert.AreEqual(2, copy.Count);

			ZippedCollection zipped = new ZippedCollection();
			zipped.Add("text", new string('z', 1000));
			bytes = ((IByteArrayPortableObject)zipped).ByteArraySave();
			Assert.AreEqual(1, bytes[bytes.Length - 1]);
			// The compressed array begins with "PK", the signature of a ZIP local header.
			Assert.AreEqual("PK", System.Text.Encoding.ASCII.GetString(bytes, 0, 2));
			ZippedCollection unzipped = new ZippedCollection();
			((IByteArrayPortableObject)unzipped).ByteArrayLoad(bytes);
			Assert.AreEqual(new string('z', 1000), unzipped["text"]);

			XmlSerializer serializer = new XmlSerializer(typeof(NameValueCollectionEx));
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, plain);
			// XmlSerializer writes the collection's content inside a data element.
			StringAssert.Contains("<data>", writer.ToString());
			NameValueCollectionEx fromXml = (NameValueCollectionEx)serializer.Deserialize(new StringReader(writer.ToString()));
			Assert.AreEqual("smtp.example.com", fromXml["server"]);
			fromXml.Add("user", "anna");
			Assert.AreEqual(3, fromXml.Count);
		}
	}
}
