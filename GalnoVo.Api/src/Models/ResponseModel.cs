/*
 * These are the reply envelopes for API results. Response<T> carries a list, and its Create
 * returns a new instance while leaving the receiver unchanged. ResponseMobileApi<T> carries a
 * single value, and its Create fills the instance it is called on. Both accept a status either as
 * a string or as an HttpStatusCode, which is stored as its numeric text.
 */
using System.Collections.Generic;
using System.Net;
using System;
using GalnoVo.Common.Model;
namespace GalnoVo.Api.Models
{


    [Serializable]
    public class Response<T>
    {
        public bool isSuccess;
        public string message;
        public string status;
        public string updatedDate;
        public List<T> result;
        /// <summary>
        /// Callers must keep the return value, because calling res.Create(...) on its own changes
        /// nothing in res.
        /// </summary>
        public Response<T> Create(bool success, string message, string status, List<T> result,string updatedDate="")
        {
            return new Response<T>()
            {
                isSuccess = success,
                message = message,
                status = status,
                updatedDate=updatedDate,
                result = result
            };
        }
        /// <summary>
        /// The enum is cast to its number before being stored as text, so HttpStatusCode.OK becomes
        /// "200" and not "OK".
        /// </summary>
        public Response<T> Create(bool success, string message, HttpStatusCode status,  List<T> result, string updatedDate = "")
        {
            return new Response<T>()
            {
                isSuccess = success,
                message = message,
                status = Convert.ToString((int)status),
                updatedDate = updatedDate,
                result = result
            };
        }
    }

    [Serializable]
    public class ResponseMobileApi<T> 
    {
        public bool isSuccess;
        public string message;
        public string status;
        public T result;
        /// <summary>
        /// Overwrites all four fields in place and returns nothing. The filters call it on a fresh
        /// instance and then serialize that instance.
        /// </summary>
        public void Create(bool success, string message, string status, T result)
        {
                isSuccess = success;
                this.message = message;
                this.status = status;
                this.result = result;
        }
        public void Create(bool success, string message, HttpStatusCode status,  T result)
        {
                isSuccess = success;
                this.message = message;
                // For example, HttpStatusCode.Unauthorized is stored as "401".
                this.status = Convert.ToString((int) status);
                this.result = result;
        }
    }
    
    public class SearchUserModel
    {

        /// <summary>
        /// The constructor sets nothing, so userintrest stays null unless the request supplies it.
        /// </summary>
        public SearchUserModel()
        {
            
        }
        public long UserId { get; set; }                
        public string SearchText { get; set; }                
        public List<Int32> userintrest { get; set; }                       
        public Int64 pageNo { get; set; }


    }
}
