/*
 * Tests DataPortalTicket, which is checked against a key and an age limit in seconds. It also
 * tests the round trips of the portal's parameter types through XmlSerializer and through the
 * byte-array interface.
 */
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Data;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class DataPortalTests
	{
		// a ticket made with the key "ticket-key": a fixed cipher text, so that a wrong key is refused every time
		private const string OLD_TICKET = "<DataPortalTicket><data>AAEAAAD/////AQAAAAAAAAAMAgAAAERGcmFtZXdvcmtCYXNlLCBWZXJzaW9uPTAuMC4wLjAsIEN1bHR1cmU9bmV1dHJhbCwgUHVibGljS2V5VG9rZW49bnVsbAUBAAAAMkZyYW1ld29ya0Jhc2UuQnVzaW5lc3MuRGF0YVBvcnRhbC5EYXRhUG9ydGFsVGlja2V0AQAAAAVfdGltZQcCAgAAAAkDAAAADwMAAAAQAAAAAkS5J/nsvJVyS6ka0jO7mK0LAA==</data></DataPortalTicket>";

		/// <summary>
		/// Serializes to a string and reads it back, so the test sees the object as it arrives
		/// after transport.
		/// </summary>
		private static T XmlRoundTrip<T>(T aObject)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, aObject);
			return (T)serializer.Deserialize(new StringReader(writer.ToString()));
		}

		[Test]
		public void Ticket_TravelsAndIsValid_ParametersTravel()
		{
			DataPortalTicket ticket = XmlRoundTrip(new DataPortalTicket("ticket-key"));
			// A ticket created with the same key passes both with a 60-second limit and without
			// any limit.
			Assert.IsTrue(ticket.ValidCheck(60, "ticket-key"));
			Assert.IsTrue(ticket.ValidCheckWithoutTimeout("ticket-key"));

			DataPortalParameterConnectionTest connection = new DataPortalParameterConnectionTest();
			((IByteArrayPortableObject)connection).ByteArrayLoad(((IByteArrayPortableObject)new DataPortalParameterConnectionTest(DataPortalDbType.OleDb, "Data Source=db")).ByteArraySave());
			Assert.AreEqual(DataPortalDbType.OleDb, connection.DBType);
			Assert.AreEqual("Data Source=db", connection.ConnectionString);
			DataPortalExternalParameter external = XmlRoundTrip(new DataPortalExternalParameter("Load", 42));
			Assert.AreEqual("Load", external.Action);
			Assert.AreEqual(42, external.Parameter);
		}

		[Test]
		public void Ticket_ExpiresAndNeedsItsKey()
		{
			DataPortalTicket ticket = new DataPortalTicket("ticket-key");
			// Sleeps just over one second, so a 1-second limit has passed.
			Thread.Sleep(1100);
			Assert.IsFalse(ticket.ValidCheck(1, "ticket-key"));
			// A limit of 0 still accepts the ticket, although it is more than a second old.
			Assert.IsTrue(ticket.ValidCheck(0, "ticket-key"));

			ticket = (DataPortalTicket)new XmlSerializer(typeof(DataPortalTicket)).Deserialize(new StringReader(OLD_TICKET));
			Assert.IsTrue(ticket.ValidCheckWithoutTimeout("ticket-key"));
			Assert.IsFalse(ticket.ValidCheckWithoutTimeout("other-key"));
			// A ticket made with the parameterless constructor is not valid for the key.
			Assert.IsFalse(new DataPortalTicket().ValidCheckWithoutTimeout("ticket-key"));
		}
	}
}
