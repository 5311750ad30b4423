/*
 * Holds what one HTTP reply yielded: its status, body text, time and remaining-limit count, in
 * public fields that the constructor sets.
 */
using System;
using System.Net;


namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenResponseResult
    {
        public HttpStatusCode HttpStatus;
        public long RemainingLimit;
        public DateTime ResponseDate;
        public string Response;
        /// <summary>
        /// Argument order is status, body, date, limit, which is not the field order.
        /// </summary>
        public CalsafenResponseResult( HttpStatusCode httpStatus, string response, DateTime responseDate, long remainingLimit )
        {
            this.HttpStatus = httpStatus;
            this.Response = response;
            this.ResponseDate = responseDate;
            this.RemainingLimit = remainingLimit;
        }

    }
}
