/*
 * Holds optional targeting values for an ad request and can format the birthday as a date string.
 */
using System;

namespace Fluct
{
	public class AdRequestTargeting
	{
		public AdRequestTargeting (string userId = null)
		{
			UserId = userId;
		}

		public string UserId { get; set; }
		public Gender Gender { get; set; }
		public DateTime? Birthday { get; set; }
		public int Age { get; set; }

		public string getBirthdayString()
		{
			// Returns null when no birthday is set; for example, 3 March 2000 gives "2000-03-03".
			return Birthday == null ? null : Birthday.Value.ToString ("yyyy-MM-dd");
		}
	}
}
