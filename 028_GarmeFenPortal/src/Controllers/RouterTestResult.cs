/*
 * Success flag and error text for a router test, which start as false and null.
 */
namespace GarmeFen.Portal.Controllers
{
    public class RouterTestResult
    {
        public RouterTestResult() { }
        public bool Successful;
        public string Error;
    }
}
