/*
 * Advances the saved objectives when a game event occurs. Every objective of the matching type
 * gains the amount. An objective that reaches its Quantity pays its reward through the manager, is
 * replaced by a copy of a random objective whose type no current objective has, grants 500 Renown,
 * is written back to the save and increments three Play Games achievements. Otherwise its progress
 * is shown on the overlay.
 */
using System;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Assets.GameLogic.Events
{
    public static class GameEvents
    {
        public static void eventTrigered(Objective.objectiveType ot, int amount, Manager manager)
        {
            Objective[] objectives = SaveManager.GameSave.objectives;
            // Every objective with the given type advances, not just the first one.
            for (int i = 0; objectives.Length > i; i++)
            {
                if (objectives[i].ObjectiveType == ot)
                {
                    objectives[i].QuantityEarned += amount;
                    if (objectives[i].QuantityEarned >= objectives[i].Quantity)
                    {
                        objectives[i].QuantityEarned = 0;
                        manager.rewardAchived(objectives[i].RewardType, objectives[i].RewardQuantity);
                        // The filter runs against the array that still holds the finished
                        // objective, so the replacement's type differs from all current ones, the
                        // finished one included. DeepCopy keeps the saved copy's progress from
                        // changing the shared template.
                        objectives[i] = StaticData.ListOfObjectives.Where(e => objectives.All(x => x.ObjectiveType != e.ObjectiveType)).ToList()[UnityEngine.Random.Range(0, StaticData.ListOfObjectives.Where(e => objectives.All(x => x.ObjectiveType != e.ObjectiveType)).ToList().Count)].DeepCopy();
                        manager.Renown += 500;
                        SaveManager.GameSave.objectives = objectives;

                        // Any exception from the achievement calls is discarded, so the remaining
                        // objectives are still processed.
                        try
                        {
                            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_1", 1, (success) => { });
                            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_2", 1, (success) => { });
                            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_3", 1, (success) => { });
                        }
                        catch { }
                        
                    }
                    else
                    {
                        // Shows progress such as "Name : 3 / 10".
                        manager.ObjectiveOverlay.open(
                            objectives[i].Name + " : " + objectives[i].QuantityEarned + " / " + objectives[i].Quantity);
                    }
                }
            }
        }
    }
}
