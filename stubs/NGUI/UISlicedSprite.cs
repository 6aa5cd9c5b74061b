// Stand-in for NGUI (not in the repository, not served by a registry): UISlicedSprite, a sprite drawn nine-sliced; behaves as UISprite here.
public class UISlicedSprite : UISprite
{
}
