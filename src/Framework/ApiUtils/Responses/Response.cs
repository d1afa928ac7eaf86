/*
 * Result envelopes for API calls: a base Response carrying Code and Message, and subclasses that
 * each add one payload: an object, a list, a page, an Id, or a list of deleted Ids. Code starts as
 * Success, so a subclass reports a failure only by setting Code itself.
 */
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    /// <summary>
    /// Each value equals the matching HTTP status number, e.g. NotFound is 404.
    /// </summary>
    public enum Code
    {
        Success = 200,
        BadRequest = 400,
        NotFound = 404,
        ServerError = 500
    }

    public class Response
    {
        public Code Code { get; set; } = Code.Success;
        /// <summary>
        /// Left null by every constructor except ResponseError's and the four-argument
        /// ResponseDelete's.
        /// </summary>
        public string Message { get; set; }
    }

    public class ResponseError : Response
    {
        public ResponseError(Code code, string message)
        {
            Code = code;
            Message = message;
        }
    }

    public class ResponseObject<T> : Response
    {
        public T Data { get; set; }

        public ResponseObject(T data)
        {
            Data = data;
        }
    }

    public class ResponseList<T> : Response
    {
        public List<T> Data { get; set; }

        public ResponseList(List<T> data)
        {
            Data = data;
        }
    }

    public class ResponsePagination<T> : Response
    {
        public Pagination<T> Data { get; set; }

        public ResponsePagination(Pagination<T> data)
        {
            Data = data;
        }
    }

    public class ResponseUpdate : Response
    {
        public Guid Id { get; set; }

        public ResponseUpdate(Guid id)
        {
            Id = id;
        }
    }

    public class ResponseDelete : Response
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public ResponseDelete(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Chains to the two-argument constructor for Id and Name, then replaces the default
        /// Success Code and sets Message.
        /// </summary>
        public ResponseDelete(Code code, string message, Guid id, string name) : this(id, name)
        {
            Code = code;
            Message = message;
        }
    }

    /// <summary>
    /// This is not a Response: it carries only an Id, as one entry of ResponseDeleteMulti.Data.
    /// </summary>
    public class ResponseDeleteModel
    {
        public Guid Id { get; set; }

        public ResponseDeleteModel(Guid id)
        {
            Id = id;
        }
    }

    public class ResponseDeleteMulti : Response
    {
        public List<ResponseDeleteModel> Data { get; set; }

        public ResponseDeleteMulti(List<ResponseDeleteModel> data)
        {
            Data = data;
        }
    }
}
