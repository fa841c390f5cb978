/*
 * Declares an empty controller implementing IController, whose parameterless constructor performs
 * no initialization.
 */
using Miletor.Sticker.Core;

namespace Miletor.Sticker.Controller.Product
{
    public class ProductController : IController
    {
        public ProductController()
        {

        }
    }
}
