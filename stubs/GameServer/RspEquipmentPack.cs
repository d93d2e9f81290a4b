// Stand-in for the game server's protocol: RspEquipmentPack, the equipment answer (its level).
namespace GameServer.Pack
{
    public class RspEquipmentPack
    {
        public int _Level;
    }
}
