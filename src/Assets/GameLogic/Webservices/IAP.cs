/*
 * Grants purchase rewards through Unity IAP. Fulfill maps the purchased product's id to chests
 * appended to the saved chest list, or, for one product, a raised item limit. It then saves
 * through the Manager found in Start and shows a thank-you help message. The Manager must
 * therefore be found before any purchase is fulfilled.
 */
using Assets.GameLogic.Base;
using Assets.UILogic.Reward;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.GameLogic.Webservices {
  class IAP : MonoBehaviour {
    public Manager Manager;
    public void Start() {
      Manager = FindObjectOfType<Manager>();
    }

    /// <summary>
    /// A null product skips the grant, the save and the message.
    /// </summary>
    public void Fulfill(Product product) {
        if (product != null)
        {
            // Each case appends a fixed number of chests. For example, the first case adds one
            // platinum and one gold chest, and the id ending in 150g125p adds 76 platinum and then
            // 101 gold.
            switch (product.definition.id)
            {
                case "com.example.guildsofeleridan.5c3s2g":
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.5s3g1p":
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.5g5p":
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.10g":
                    for (int i = 0; i < 8; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.10p":
                    for (int i = 0; i < 8; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    break;

                case "com.example.guildsofeleridan.25g":
                    for (int i = 0; i < 16; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.25p":
                    for (int i = 0; i < 16; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    break;

                case "com.example.guildsofeleridan.50g":
                    for (int i = 0; i < 31; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.50p":
                    for (int i = 0; i < 31; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    break;

                case "com.example.guildsofeleridan.75g":
                    for (int i = 0; i < 46; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;

                case "com.example.guildsofeleridan.100g":
                    for (int i = 0; i < 61; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;
                case "com.example.guildsofeleridan.75p":
                    for (int i = 0; i < 46; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    break;

                case "com.example.guildsofeleridan.100p":
                    for (int i = 0; i < 61; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    break;
                case "com.example.guildsofeleridan.150g125p":
                    for (int i = 0; i < 76; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                    for (int i = 0; i < 101; i++)
                        SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.gold });
                    break;
                // Sets the base item limit to 20000000, far above CrateGot's threshold of 100000,
                // so that object destroys itself.
                case "com.example.guildsofeleridan.crate": //raises the max number items that can be stored
                    SaveManager.GameSave.maxItems = 20000000;
                    break;

                // An unknown id grants nothing but still falls through to the save and the
                // thank-you message.
                default:
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
            // Saving runs after every branch. The message is shown only if DoSave returns
            // normally.
            try
            {
                Manager.DoSave();
                Manager.HelpMenu.openHelp("Thank you! your support is so important to us! \n Your new chests can be opened from the warehouse menu. The warehouse menu can be accessed by taping on the treasure chest icon in the menu.");
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                // Logs the error to the console, then rethrows it so the caller still sees the
                // failure.
                throw;
            }

        }
    }

  }
}
