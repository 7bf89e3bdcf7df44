// Stand-in for Aio's connection callback interface (the Aio network library is not on this machine).
namespace Aio
{
    public interface ICallback
    {
        void OnConnected();
        void OnAbort();
        void OnDisconnect();
        void OnConnecting();
    }
}
