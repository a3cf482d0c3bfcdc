/*
 * Shows a modal popup with three fabao cards. Clicking a card adds the mapped fabao ID to the main
 * player's data, reapplies that data, sends the player to the next map start through
 * GameLogic.FlyToNext and closes the popup.
 */
using WeltaVel;
using FairyGUI;

namespace GameMain
{
    public class FUIWindFabaoPop : FUIWindow
    {
        string url = "ui://FabaoPop/card_fabao_";

        protected override string[] DependPacks
        {
            get { return new string[] {"Common"}; }
        }

        protected override string PackageName
        {
            get { return "FabaoPop"; }
        }

        protected override string ResName
        {
            get { return "Popup"; }
        }

        protected override void OnInit()
        {
            base.OnInit();

            // Modal makes the window block input to the UI behind it while the player picks a
            // card.
            modal = true;

            GList fabaolist = UI.GetChild("Fabaolist").asList;
            fabaolist.itemRenderer = RenderFabaolist;
            // Setting numItems makes the list call RenderFabaolist for indexes 0, 1 and 2.
            fabaolist.numItems = 3;
        }

        protected override bool IsShowAnimation
        {
            get { return true; }
        }

        protected override bool IsHideAnimation
        {
            get { return true; }
        }

        protected override void OnShown()
        {
            base.OnShown();

        }

        private void RenderFabaolist(int index, GObject obj)
        {
            GButton item = obj.asButton;
            item.icon = url + index;
            // Only the card at index 1 shows its "tuijian" child.
            item.GetChild("tuijian").visible = index == 1;
            item.onClick.Add(() =>
            {
                int fID = 113;
                // The click handler keeps the item's index. Indexes 0, 1 and 2 map to 113, 111 and
                // 114, and any other index keeps the default 113.
                switch (index)
                {
                    case 0:
                        fID = 113;  //cs_jian
                        break;

                    case 1:
                        fID = 111;  //cs_hulu
                        break;

                    case 2:
                        fID = 114;  //cs_zhong
                        break;
                }

                MonoSingleton<CtrlPlayer>.Instance.GetPlayerMain().CCS.AddFabaoID(fID);
                // The updated CCS is passed back through ChangeCCS so the player applies the new
                // fabao ID.
                MonoSingleton<CtrlPlayer>.Instance.GetPlayerMain().ChangeCCS(MonoSingleton<CtrlPlayer>.Instance.GetPlayerMain().CCS);
                // GameLogic shows this popup after it has already advanced to the next map, so
                // FlyToNext sends the player to that map's start point.
                MonoSingleton<GameLogic>.Instance.FlyToNext();

                Hide();
            });
        }
    }
}
