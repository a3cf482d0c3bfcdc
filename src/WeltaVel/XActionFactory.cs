/*
 * Creates an action by name, checking the game-specific names in NewGameAction before the built-in
 * ones. A name present in both would therefore resolve to the game version.
 */
using GameMain;


namespace WeltaVel
{
    public class XActionFactory
    {
        public static XActionBase NewAction(string _actionName, StateBehaviour _player)
        {
            XActionBase playerAction = NewGameAction(_actionName, _player);
            if (playerAction != null)
            {
                return playerAction;
            }

            // Built-in actions; each case string matches the Name() of the class it creates.
            switch (_actionName)
            {
                case "stand":
                    return new XActionStand(_player);
                case "die":
                    return new XActionDie(_player);
                case "move":
                    return new XActionMove(_player);
                case "movetopostion":
                    return new XActionMoveToPostion(_player);
                // Unknown names are logged as errors and produce null.
                default:
                    {
                        Log.Error("未实现的XAction:" + _actionName);
                        break;
                    }
            }
            return null;
        }

        public static XActionBase NewGameAction(string _actionName, StateBehaviour _player)
        {
            switch (_actionName)
            {
                // Any other name returns null without logging, which lets NewAction fall through
                // to its own switch.
                case "flymap":
                    return new XActionFlyMap(_player);
                case "kill":
                    return new XActionKill(_player);
                case "movetodirection":
                    return new XActionMoveToDirection(_player);
                case "skill":
                    return new XActionSkill(_player);
                default:
                    break;
            }
            return null;
        }
    }

}
