using System.Collections.Generic;

// The game's words by key.
public class WordManager
{
    private static Dictionary<string, string> words = new Dictionary<string, string>
    {
        { "m1", "Welcome, driver! Tap the screen to begin." },
        { "m2", "Tap once more and the road is yours." },
        { "m19", "Well done! Tap the screen to go on." },
        { "m26", "Drag the sensitivity slider to the right, then let go." },
    };

    // A key without a word comes back as itself, so a missing word shows in the game.
    public string GetWord(string key)
    {
        string word;
        return words.TryGetValue(key, out word) ? word : key;
    }
}
