/*
 * Exposes the controller it listens to; Subscribe attaches the listener and Unsubscribe detaches
 * it.
 */
using Inter.Net.HttpEvents;

namespace Inter.Net.Controller
{
    public interface IWebEventListener
    {
        IWebController Controller { get; }

        void Subscribe(IWebController controller);
        void Unsubscribe();
    }
}
