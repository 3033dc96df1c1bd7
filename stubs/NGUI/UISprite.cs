// Stand-in for NGUI: a sprite from an atlas.
public class UISprite : UIWidget { }
