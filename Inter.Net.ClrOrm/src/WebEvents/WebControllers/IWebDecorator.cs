/*
 * Attaches extra behaviour to an existing web controller through Bind.
 */
namespace Inter.Net.Controller
{
    public interface IWebDecorator {
        void Bind(IWebController controller);
    }
}
