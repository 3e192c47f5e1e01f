/*
 * Defines the result and header types exchanged by the v60 SOAP web service. Every result carries
 * a success flag and a message, and subclasses add a payload: a string list, per-user role lists,
 * raw bytes, resource summaries or validation entries. Each type keeps a public parameterless
 * constructor, which XML serialization needs to rebuild it. The convenience constructors copy
 * incoming sequences into arrays at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using GarmeFen.Core.Resources;


namespace GarmeFen.Portal.WebServices.v60
{
    public class WebServiceResult
    {
        public WebServiceResult()
        {
        }
        
        public WebServiceResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class ListWebServiceResult : WebServiceResult
    {
        public ListWebServiceResult()
        {
        }

        public ListWebServiceResult(bool success, string message) : base(success, message)
        {
        }

        /// <summary>
        /// The two-argument constructor leaves List null.
        /// </summary>
        public ListWebServiceResult(bool success, string message, string[] list) : base(success, message)
        {
            List = list;
        }

        public string[] List { get; set; }
    }

    public class PermissionListWebServiceResult : WebServiceResult
    {
        public PermissionListWebServiceResult()
        {
        }
        
        public PermissionListWebServiceResult(bool success, string message) : base(success, message)
        {
        }

        public PermissionListWebServiceResult(bool success, string message, IEnumerable<PermissionList> permissionList)
            : base(success, message)
        {
            // ToArray takes a snapshot of the sequence; a null sequence makes it throw
            // ArgumentNullException rather than leaving the property null.
            PermissionList = permissionList.ToArray();
        }
        
        public PermissionList[] PermissionList { get; set; }
    }

    public class PermissionList
    {
        public PermissionList()
        {
        }
        
        public PermissionList(string userName, IEnumerable<string> roles)
        {
            UserName = userName;
            Roles = roles.ToArray();
        }
        
        public string UserName { get; set; }
        public string[] Roles { get; set; }
    }

    public class DataWebServiceResult : WebServiceResult
    {
        public DataWebServiceResult()
        {
        }

        public DataWebServiceResult(bool success, string message, byte[] data) : base(success, message)
        {
            Data = data;
        }

        public byte[] Data { get; set; }
    }

    public class ResourceListWebServiceResult : WebServiceResult
    {
        public ResourceListWebServiceResult()
        {
        }

        public ResourceListWebServiceResult(bool success, string message, IEnumerable<ResourceInfo> resourceInfo) : base(success, message)
        {
            ResourceInfo = resourceInfo.ToArray();
        }

        public ResourceInfo[] ResourceInfo { get; set; }
    }

    public class ResourceInfo
    {
        public ResourceInfo()
        {   
        }
        
        public ResourceInfo(ResourceProperties resource)
        {
            Id = resource.Id;
            // Only the id, the name text and the type string are copied, so the result holds no
            // reference to the ResourceProperties.
            Name = resource.Name.Value;
            Type = resource.ResourceType;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    public class ResourceValidationListWebServiceResult : WebServiceResult
    {
        public ResourceValidationListWebServiceResult()
        {
        }

        public ResourceValidationListWebServiceResult(bool success, string message,
            IEnumerable<ResourceValidationResult> resourceInfo) : base(success, message)
        {
            ResourceValidationResult = resourceInfo.ToArray();
        }
        
        public ResourceValidationResult[] ResourceValidationResult { get; set; }
    }

    /// <summary>
    /// Extends the resource summary with the resource path and a status string. It has only a
    /// parameterless constructor, so callers set every property themselves.
    /// </summary>
    public class ResourceValidationResult : ResourceInfo
    {
        public ResourceValidationResult()
        {
        }

        public string ResourcePath { get; set; }

        public string Status { get; set; }
    }

    /// <summary>
    /// SOAP header read by WebServiceSecurityContextHelper. A null header, or an empty user name or
    /// password, counts as missing credentials.
    /// </summary>
    public class WebServiceSecurityHeader : SoapHeader
    {
        public string UserName;
        public string Password;
    }
}
