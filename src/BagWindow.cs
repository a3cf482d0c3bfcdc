/*
 * Opens a modal, centred window built from the Bag package's BagWin component and fills its list
 * with ten buttons; item i gets the icon "Icons/i" plus i and the title i.
 */
using FairyGUI;

/// <summary>
/// 背包窗口：物品列表，每个物品的图标是外部地址，由 MyGLoader 交给 IconManager 加载
/// </summary>
public class BagWindow : Window
{
	protected override void OnInit()
	{
		this.contentPane = UIPackage.CreateObject("Bag", "BagWin").asCom;
		this.Center();
		this.modal = true;

		GList list = this.contentPane.GetChild("list").asList;
		list.itemRenderer = RenderListItem;
		list.numItems = 10;
	}

	void RenderListItem(int index, GObject obj)
	{
		GButton button = obj.asButton;
		button.icon = "Icons/i" + index;
		button.title = index.ToString();
	}
}
