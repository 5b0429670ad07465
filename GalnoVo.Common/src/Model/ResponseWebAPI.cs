/*
 * Generic envelopes for API results. CommonResponse pairs a result with a total count, and
 * ResponseWebApi adds a success flag, a message and a status, all filled in one call by either
 * Create overload.
 */
using System;
using System.Net;

namespace GalnoVo.Common.Model
{
    public class CommonResponse<T>
    {
        public int TotalCount { get; set; }
        public T Result { get; set; }
    }

    public class ResponseWebApi<T>
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public int Status { get; set; }
        public T Result { get; set; }

        public void Create(bool _IsSuccess, string _Message, int _Status, T _Result)
        {
            IsSuccess = _IsSuccess;
            Message = _Message;
            Status = _Status;
            Result = _Result;
        }

        /// <summary>
        /// Stores the enum's numeric value, so HttpStatusCode.NotFound becomes 404, the same form
        /// the int overload takes directly.
        /// </summary>
        public void Create(bool _IsSuccess, string _Message, HttpStatusCode _Status, T _Result)
        {
            IsSuccess = _IsSuccess;
            Message = _Message;
            Status = Convert.ToInt32(_Status);
            Result = _Result;
        }
    }
}
