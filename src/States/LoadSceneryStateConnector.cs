/*
 * Start parameter carrying a level config, and an empty UI connector for scenery loading.
 */
using Common.Managers.States;
using Common.Managers.States.UI;

namespace Gameplay.States
{
    public class LoadSceneryStateStartParameter : StartParameter
    {
        public LevelConfig levelConfig;
    }

    public class LoadSceneryStateConnector : UIConnector
    {
    }
}
