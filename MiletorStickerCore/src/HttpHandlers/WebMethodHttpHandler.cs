/*
 * Serves a web request by reading the controller and method names from the last two segments of
 * the URL path, invoking that method through the shared factory with the request's parameters, and
 * writing the returned value as JSON.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.IO;
using System.Web.Script.Serialization;

namespace Miletor.Sticker.Core.HttpHandlers
{
    public class WebMethodHttpHandler : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler Members

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;

            // For "/api/User/GetName.ashx" the segments end with "User" and "GetName.ashx", giving
            // controller "User" and method "GetName".
            string[] paths = request.Path.Split('/');
            string controllerName = paths[paths.Length - 2];
            string method = Path.GetFileNameWithoutExtension(paths[paths.Length - 1]);

            DefaultControllerFactory controllerFactory = ControllerBuilder.Current.GetControllerFactory();

            RemotingObject remotingObj = controllerFactory.CreateController(controllerName, method);

            object obj = remotingObj.Execute(request.Params);//使用反射调用该方法

            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            string json = jsSerializer.Serialize(obj);

            context.Response.ContentType = "application/json";
            context.Response.Write(json);//序列化后输出到客户端
        }

        #endregion
    }

}
