/*
 * Runs a timed challenge that needs three different prey kinds and a total catch weight over 150
 * within 120 seconds, scaled by difficulty. Start subscribes to player catches and onClose
 * unsubscribes. Each prey catch may add a new kind, always adds its weight, and then refreshes the
 * task. The timer, the kind count, the weight and the kind flags are saved joined by the
 * separator's first character.
 */
using UnityEngine;

public class Task7 : Task
{
    private static readonly float TASK_TIME = 120;
    private int count = 0;
    private float weight = 0;

    private int needCount = 3;
    private float needWeight = 150;
    bool[] types = new bool[Fish.TYPES];

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            if (count < needCount)
                description += "Fish types: " + (needCount - count) + "\n";
            // The remaining weight is passed through round before it is shown, and the line
            // disappears once the total reaches 150.
            if (weight < needWeight)
                description += "Weight : " + round(needWeight - weight) + "\n";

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
            if (!types[type])
            {
                types[type] = true;
                count++;
            }
            // The weight of every prey is added, including repeat kinds, and round is applied to
            // the running sum.
            weight = round(weight + prey.weight);
            // Weight must be strictly over 150. For example, 140 plus 10 gives exactly 150, which
            // does not complete the task even with three kinds.
            if (count >= needCount && weight > needWeight)
                this.complete();

            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        packData += this.timer + separator;
        packData += this.count + separator;
        packData += this.weight + separator;
        packData += packingTypes(types);

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        if (splitData.Length == 4)
        {
            int index = 0;

            this.timer = float.Parse(splitData[index++]);
            this.count = int.Parse(splitData[index++]);
            this.weight = float.Parse(splitData[index++]);
            unpackingTypes(types, splitData[index++]);
        }
    }
}
