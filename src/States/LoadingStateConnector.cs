/*
 * Empty UI connector for the loading state; adds no members.
 */
using Common.Managers.Audio;
using Common.Managers.States.UI;
using Common.Managers.States;
using UnityEngine;

namespace Gameplay.States
{
    public class LoadingStateConnector : UIConnector
    {
    }
}
