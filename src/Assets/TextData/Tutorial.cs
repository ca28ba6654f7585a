namespace Assets.TextData
{
    /// <summary>
    /// The tutorial steps, shown one after the other in the help menu
    /// </summary>
    public static class Tutorial
    {
        public static string[] english =
        {
            // 0: the first time the village opens
            "Welcome to your new guild! You have a plot of land, some gold and some gems to get started. Tap the mission book to see what your guild needs to do first.",
            // 1: the first time the mission book opens
            "Missions guide your guild as it grows, finish their tasks to earn gold, gems and renown. To start on this one, open the menu and tap build to see the rooms you can build.",
            // 2: the first time the build menu opens
            "This is the build menu. Each room shows how many you have in your deck and how much gold it costs. Tap build on a room in your deck, then tap a dirt tile to place it. Rooms can be crafted into your deck with gems.",
            // 3: the first room is built
            "Well done, you built your first room! Keep building the rooms the mission asks for. Tap a room at any time to see what it does and who works there.",
            // 4: the first mission is complete
            "Mission complete! Four apprentices have joined your guild. Tap a room and then the person icon to put apprentices to work in it.",
            // 5: the first time apprentices are chosen for a room
            "Pick an apprentice to work in this room. Each room uses one skill, shown at the top of the list; the higher an apprentice's skill, the faster the room works. A room holds up to two apprentices."
        };
    }
}
