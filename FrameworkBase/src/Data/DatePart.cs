using System;
using System.Globalization;

namespace FrameworkBase.Data
{
	/// <summary>
	/// DatePart abstract implementation
	/// </summary>
	public abstract class DatePartBase
	{
		/// <summary>
		/// Default holds its own DatePartDate, not the instance Create(dtpDate) returns, so do not
		/// compare it with that one by reference.
		/// </summary>
		[NonSerializedAttribute]
		private static readonly DatePartBase _Default = Create();
		
		[NonSerializedAttribute]
		private static readonly DatePartBase _Date = new DatePartDate();

		[NonSerializedAttribute]
		private static readonly DatePartBase _Time = new DatePartTime();

		[NonSerializedAttribute]
		private static readonly DatePartBase _DateTime = new DatePartDateTime();

		/// <summary>
		/// Empty mask according to the datetimeformat
		/// </summary>
		public abstract string EmptyTemplate { get; }
		/// <summary>
		/// Basic mask according to the datetimeformat
		/// </summary>
		public abstract string Mask { get; }
		/// <summary>
		/// Max length for the mask
		/// </summary>
		public abstract int MaxLength { get; }
		/// <summary>
		/// Format mask according to the datetimeformat to query for the grid
		/// </summary>
		public abstract string SqlTemplate { get; }
		/// <summary>
		/// Format mask according to the datetimeformat to query in the database
		/// </summary>
		public abstract string SqlSearchTemplate { get; }
		/// <summary>
		/// Format according to the datetimeformat
		/// </summary>
		public abstract string Template { get; }

		private static DatePartBase Create()
		{
			return new DatePartDate();
		}

		/// <summary>
		/// Returns one shared instance per kind, so callers must not change it or expect a fresh
		/// object. An unknown kind gives null.
		/// </summary>
		public static DatePartBase Create(DateTimePartKind aDateTimePart)
		{
			switch (aDateTimePart)
			{
				case DateTimePartKind.dtpDate:
					return _Date;
				case DateTimePartKind.dtpDateTime:
					return _DateTime;
				case DateTimePartKind.dtpTime:
					return _Time;
				default:
					return null;
			}
		}

		/// <returns>DatePartBase</returns>
		public static DatePartBase Default
		{
			get { return _Default; }
		}
	}

	/// <summary>
	/// DatePartBase implementation for dates only
	/// </summary>
	public class DatePartDate : DatePartBase
	{
		/// <summary>
		/// Empty mask according to the datetimeformat
		/// </summary>
		public override string EmptyTemplate
		{
			get
			{
				// Only the separator follows the culture, and the field order stays fixed. With
				// "." this gives "  .  .    ", ten characters for a one-character separator.
				return @"  /  /    ".Replace(@"/", CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator);
			}
		}

		/// <summary>
		/// Basic mask according to the datetimeformat
		/// </summary>
		public override string Mask
		{
			get
			{
				// Keep the same layout as EmptyTemplate, so each blank lines up with a 9.
				return @"99/99/9999".Replace(@"/", CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator);
			}
		}

		/// <summary>
		/// Max length for the mask
		/// </summary>
		public override int MaxLength
		{
			get
			{
				return FrameworkBaseDefs.DATE_PART_DATE_MAX_LENGTH;
			}
		}

		/// <summary>
		/// Format mask according to the datetimeformat to query for the grid
		/// </summary>
		public override string SqlTemplate
		{
			get
			{
				// Eight digits with the year first, a form SQL Server reads the same under any
				// language setting.
				return @"yyyyMMdd";
			}
		}

		/// <summary>
		/// Format mask according to the datetimeformat to query in the database
		/// </summary>
		public override string SqlSearchTemplate
		{
			get
			{
				// Casting the datetime to float and flooring it drops the time of day, so the
				// column compares by day. {0} is the column, {2} the value put in quotes, and {1}
				// goes between them.
				return "cast(floor(cast({0} as float)) as datetime) {1} '{2}'";
			}
		}

		/// <summary>
		/// Format according to the datetimeformat
		/// </summary>
		public override string Template
		{
			get
			{
				// The standard short date pattern of the current culture.
				return @"d";
			}
		}
	}

	/// <summary>
	/// DatePartDate implementation with a plain comparison in the search template
	/// </summary>
	public class DataTableDatePartDate : DatePartDate
	{
		/// <summary>
		/// Compares the column as it is, keeping its time of day.
		/// </summary>
		public override string SqlSearchTemplate
		{
			get
			{
				return @"{0} {1} '{2}'";
			}
		}
	}
}
