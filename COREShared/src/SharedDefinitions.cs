/*
 * Declares the fetcher formula evaluation uses for stored responses and step rates, plus
 * random-number kinds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace COREShared
{
    public interface IFetchDBVal
    {
        Task<List<string>> GetParticipantResponseData(string RedcapFieldName);
        Task<double?> GetStepsPerMinute(DateTime startDate, DateTime endDate);
    }

	public enum RandomNumberType
	{
		RandInteger, //0
		RandDouble, //1
	}
}
