/*
 * Holds one scheduled local notification, built from a delay in seconds from now or from a given
 * date. Either way the time is moved out of the night hours.
 */
using System;

namespace zaltanix.localpushnotification
{
	public class PendingNotification 
	{		
		public string			title;
		public string			subTitle;
		public string			tickerText;
		public string			trackingType;
		public int			 	dictionaryId;
		public DateTime			date;
		public bool				isInDictionary;

		public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, double _seconds, int _dictionaryId, bool _isInDictionary)
		{
			title			 = _title;
			subTitle 		 = _subTitle;
			tickerText		 = _tickerText;
			trackingType 	 = _trackingType;
			date			 = System.DateTime.Now.AddSeconds(_seconds);
			dictionaryId	 = _dictionaryId;
			isInDictionary	 = _isInDictionary;

			// Hours before 8 move to 8 on the same day, e.g. 03:40 becomes 08:40 (5 hours added).
			// Hour 23 moves forward 9 hours, e.g. 23:15 becomes 08:15 the next day. Hour 22 is
			// left unchanged.
			if (date.Hour < 8)
			{
				date = date.AddHours(8 - date.Hour);
			}
			else if (date.Hour > 22)
			{
				date = date.AddHours(9);
			}
		}

		public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, DateTime _date, int _dictionaryId, bool _isInDictionary)
		{
			title			 = _title;
			subTitle 		 = _subTitle;
			tickerText		 = _tickerText;
			trackingType 	 = _trackingType;
			date			 = _date;
			dictionaryId	 = _dictionaryId;
			isInDictionary	 = _isInDictionary;

			if (date.Hour < 8)
			{
				date = date.AddHours(8 - date.Hour);
			}
			else if (date.Hour > 22)
			{
				date = date.AddHours(9);
			}
		}

		public override string ToString()
		{
			// The dictionaryId is written as a quoted string, and the date uses the current
			// culture's default format.
			return "{\"title\":\"" + title + "\",\"subTitle\":\"" + subTitle + "\",\"tickerText\":\"" + tickerText + "\",\"date\":\"" + date.ToString() + "\",\"dictionaryId\":\"" + dictionaryId + "\"}";
		}
	}
}
