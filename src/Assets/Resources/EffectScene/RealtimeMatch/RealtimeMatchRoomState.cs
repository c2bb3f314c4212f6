using Miladex.Bfb.Network;

// クイックマッチで入室した部屋の状態
public static class RealtimeMatchRoomState
{
	// マッチング中(入室できた)
	public const RoomState Matching = RoomState.Ready;
}
