// Stand-in for NGUI 2.x UILabel: a widget that keeps its text (null reads back as "").
public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
