/*
 * Unit tests for the default controller factory. One test binds request values to method
 * parameters by name, ignoring case, and leaves a parameter with no value at its default. The
 * other checks that empty or null names, a null type, an unknown method and a null factory each
 * raise an exception.
 */
using System;
using System.Collections.Specialized;
using Miletor.Sticker.Core;
using Xunit;

namespace Miletor.Sticker.Test
{
    public class SumController : IController
    {
        public string Add(int a, string name, int missing)
        {
            // In the test, NAME=x and a=2 are bound and missing gets no value, so 0: "x" + (2 + 0)
            // = "x2".
            return name + (a + missing);
        }
    }

    public class DefaultControllerFactoryTest
    {
        [Fact]
        public void ExecuteBindsRequestValuesByNameWhateverTheCase()
        {
            // Both tests take the factory from the shared ControllerBuilder.Current instance.
            DefaultControllerFactory factory = ControllerBuilder.Current.GetControllerFactory();
            // The method name "ADD" still resolves to Add, and the values "NAME" and "a" still
            // bind to name and a.
            RemotingObject remotingObj = factory.CreateRemotingObject(typeof(SumController), "ADD");

            object result = remotingObj.Execute(new NameValueCollection { { "NAME", "x" }, { "a", "2" } });

            Assert.Equal("x2", result);
        }

        [Fact]
        public void BadNamesAndNullFactoryThrow()
        {
            DefaultControllerFactory factory = ControllerBuilder.Current.GetControllerFactory();

            Assert.Equal("controllerName or methodName is null", Assert.Throws<Exception>(() => factory.CreateController("", "Add")).Message);
            // An empty name and a null name both produce the same message.
            Assert.Equal("controllerName or methodName is null", Assert.Throws<Exception>(() => factory.CreateController("Sum", null)).Message);
            Assert.Throws<Exception>(() => factory.CreateRemotingObject(null, "Add"));
            // An unknown method's message must name both the type's full name and the method.
            string message = Assert.Throws<Exception>(() => factory.CreateRemotingObject(typeof(SumController), "Nope")).Message;
            Assert.Contains(typeof(SumController).FullName, message);
            Assert.Contains("Nope", message);
            // Setting a null factory throws ArgumentNullException rather than the plain Exception
            // used above.
            Assert.Throws<ArgumentNullException>(() => ControllerBuilder.Current.SetControllerFactory(null));
        }
    }
}
