/*
 * Serves one user record whose values are fixed in code and reads no input or storage.
 */
using Miletor.Sticker.Core;

namespace Miletor.Sticker.Controller.User
{
    /// <summary>
    /// 用户控制器
    /// </summary>
    public class UserController : IController
    {
        public object GetUserInfo()
        {
            // Returned as object, so callers can read these fields only through reflection,
            // dynamic or serialization.
            return new
            {
                ID = 1,
                Name = "喜羊羊",
                Age = 31,
                Address = "北京"
            };
        }

    }
}
