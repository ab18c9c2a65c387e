/*
 * Runs a timed challenge to catch two different kinds of prey within 60 seconds, scaled by
 * difficulty. Catches arrive through the player's catch event, which Start subscribes to and
 * onClose unsubscribes from. Saved progress is the timer, the number of distinct kinds caught and
 * the flags of those kinds.
 */
using UnityEngine;

public class Task2 : Task
{
    private static readonly float TASK_TIME = 60;
    private int count = 0;
    private int need = 2;
    /// <summary>
    /// This holds one flag per fish type, indexed by the type's integer value, so a repeat catch of
    /// a kind is counted once.
    /// </summary>
    bool[] types = new bool[Fish.TYPES];

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            description += "Fish types: " + (need - count) + "\n";

            return description;
        }
    }

    private void Start()
    {
        this.time = TASK_TIME * this.difficultyRatio();
        Player.onCaughtFish += onPlayerCaughtFish;
    }

    protected override void onClose()
    {
        Player.onCaughtFish -= onPlayerCaughtFish;
    }

    void onPlayerCaughtFish(Fish fish)
    {
        Prey prey = fish as Prey;
        if (prey != null)
        {
            int type = (int)prey.type;
            // For example, Grouper, Grouper, Red Snapper moves count to 1, 1, then 2, and the
            // second kind completes the task.
            if (!types[type])
            {
                types[type] = true;
                if (++count >= need)
                    this.complete();
            }
            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        packData += this.timer + separator;
        packData += this.count + separator;
        packData += packingTypes(types);

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        if (splitData.Length == 3)
        {
            this.timer = float.Parse(splitData[0]);
            this.count = int.Parse(splitData[1]);
            unpackingTypes(types, splitData[2]);
        }
    }
}
