// Stand-in for the EZ GUI toolkit's PackedSprite: a sprite that keeps its state and draws nothing.
public class PackedSprite : SpriteRoot
{
}
