/*
 * A peer with a settable user ID that sends packets or bare event codes.
 */
using Garnorex.Photon.Packet;
using Ord.Common.Packet;

namespace Ord.Common
{
    public interface IOrdPeer
    {
        int  UserID  { get; set; }
        void SendEvent(PacketBase packet);
        void SendEvent(EventCode code);

        bool Connected { get; }
    }
}
