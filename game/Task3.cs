/*
 * Runs a timed challenge to catch three different kinds of prey within 90 seconds, scaled by
 * difficulty. Start subscribes to player catches and onClose unsubscribes. Each new kind raises
 * count, and the timer, count and kind flags are saved joined by the separator's first character.
 */
using UnityEngine;

public class Task3 : Task
{
    private static readonly float TASK_TIME = 90;
    private int count = 0;
    private int need = 3;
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
            // A kind only counts the first time its flag is set. For example, Tuna, Grouper, Tuna,
            // Red Snapper gives count 1, 2, 2, 3, and the last catch completes the task.
            if (!types[type])
            {
                types[type] = true;
                if (++count >= need)
                    this.complete();
            }
            // The task refreshes on every prey catch, including repeat kinds.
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
