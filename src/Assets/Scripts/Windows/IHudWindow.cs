/*
 * HUD window: SetData takes a float progress, SetTarget a float target, SetQuests the quest and
 * collected element lists, GetQuestElement returns the GameObject at an index, and SetMistake
 * takes an index.
 */
using System.Collections.Generic;
using Assets.Scripts.Model;
using AltaVik.View;
using UnityEngine;

namespace Assets.Scripts.Windows
{
    public interface IHudWindow : IWindow
    {
        void SetData(float progress);
        void SetTarget(float target);
        void SetQuests(List<BallCollectingElement> quest, List<BallCollectingElement> collected);
        GameObject GetQuestElement(int index);
        void SetMistake(int index);
    }
}
