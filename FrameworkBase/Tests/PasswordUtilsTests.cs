/*
 * Checks that PasswordUtils.Encode and Decode undo each other, that the encoded text differs from
 * the input, and how both handle empty, long and null input.
 */
using System;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class PasswordUtilsTests
	{
		[Test]
		public void EncodeDecode_RoundTrip()
		{
			string encoded = PasswordUtils.Encode("s3cr3t!");
			Assert.AreNotEqual("s3cr3t!", encoded);
			Assert.AreEqual("s3cr3t!", PasswordUtils.Decode(encoded));
		}

		[Test]
		public void EncodeDecode_EmptyAnd50CharPasswords_InvalidInputRefused()
		{
			foreach (string password in new[] { "", new string('y', 50) })
				Assert.AreEqual(password, PasswordUtils.Decode(PasswordUtils.Encode(password)));
			// A null password encodes to null. Decoding an empty string throws ArgumentException,
			// yet the empty password above survives a round trip, so Encode("") cannot return an
			// empty string.
			Assert.IsNull(PasswordUtils.Encode(null));
			Assert.Throws<ArgumentException>(() => PasswordUtils.Decode(""));
		}
	}
}
