/*
 * Runs a timed challenge that needs three each of groupers, red snappers and yellowfin tunas, plus
 * a total prey weight over 160, within 140 seconds scaled by difficulty. Start subscribes to
 * player catches and onClose removes the handler. Every prey catch bumps its capped counter, adds
 * its weight and refreshes the goals. Saved progress is five fields, timer, the three counts and
 * weight, joined by the separator's first character.
 */
using UnityEngine;

public class Task8 : Task
{
    private static readonly float TASK_TIME = 140;

    private int groupers = 0;
    private int redSnappers = 0;
    private int tunas = 0;
    private float weight = 0;

    private int needGroupers = 3;
    private int needRedSnappers = 3;
    private int needTunas = 3;
    private float needWeight = 160;

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            // Each line is shown only while its goal is unmet, and the weight line shows the
            // rounded shortfall.
            if (groupers < needGroupers)
                description += "Groupers : " + (needGroupers - groupers) + "\n";
            if (redSnappers < needRedSnappers)
                description += "Red Snappers : " + (needRedSnappers - redSnappers) + "\n";
            if (tunas < needTunas)
                description += "Yellowfin tunas : " + (needTunas - tunas) + "\n";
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
            // Only these three kinds have counters, but every prey type still adds weight below.
            switch (prey.type)
            {
                case Fish.Type.Grouper:
                    if (groupers < needGroupers)
                        groupers++;
                    break;
                case Fish.Type.RedSnapper:
                    if (redSnappers < needRedSnappers)
                        redSnappers++;
                    break;
                case Fish.Type.YellowFinTuna:
                    if (tunas < needTunas)
                        tunas++;
                    break;
            }
            // The weight grows with every prey catch, even after all three counters are full.
            weight = round(weight + prey.weight);

            // The counts must equal their needs and the weight must be strictly over 160. For
            // example, nine fish weighing 160 in total do not complete the task, and one more fish
            // of any prey kind that pushes the total past 160 does.
            if (weight > needWeight && groupers == needGroupers && redSnappers == needRedSnappers && tunas == needTunas)
                this.complete();

            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        // The field order is timer, groupers, red snappers, tunas, weight, matching the reads in
        // unpacking.
        packData += this.timer + separator;
        packData += this.groupers + separator;
        packData += this.redSnappers + separator;
        packData += this.tunas + separator;
        packData += this.weight;

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        // Progress is restored only from exactly five parts; any other count leaves the state
        // unchanged.
        if (splitData.Length == 5)
        {
            int index = 0;

            this.timer = float.Parse(splitData[index++]);
            this.groupers = int.Parse(splitData[index++]);
            this.redSnappers = int.Parse(splitData[index++]);
            this.tunas = int.Parse(splitData[index++]);
            this.weight = float.Parse(splitData[index++]);
        }
    }
}
