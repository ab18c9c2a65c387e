/*
 * Runs a timed challenge that needs two groupers and two red snappers within 60 seconds, scaled by
 * difficulty. Start subscribes to player catches and onClose removes the handler. Each prey catch
 * updates the counters and refreshes the shown goals. Saved progress is the timer, the groupers
 * and the red snappers, in that order, joined by the separator's first character.
 */
using UnityEngine;

public class Task4 : Task
{
    private static readonly float TASK_TIME = 60;
    private int groupers = 0;
    private int redSnappers = 0;

    private int needGroupers = 2;
    private int needRedSnappers = 2;

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            // Each goal line is hidden once its count reaches the need.
            if (groupers < needGroupers)
                description += "Groupers : " + (needGroupers - groupers) + "\n";
            if (redSnappers < needRedSnappers)
                description += "Red Snappers : " + (needRedSnappers - redSnappers) + "\n";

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
            switch (prey.type)
            {
                case Fish.Type.Grouper:
                    // The counters stop at the need, so extra catches of one kind cannot make the
                    // equality test below fail.
                    if (groupers < needGroupers)
                        groupers++;
                    break;
                case Fish.Type.RedSnapper:
                    if (redSnappers < needRedSnappers)
                        redSnappers++;
                    break;
            }

            // Both counts must match exactly. Because the counters are capped, this means both
            // goals are met.
            if (groupers == needGroupers && redSnappers == needRedSnappers)
                this.complete();

            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        packData += this.timer + separator;
        packData += this.groupers + separator;
        packData += this.redSnappers;

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        // Data with any other number of parts leaves the current progress unchanged.
        if (splitData.Length == 3)
        {
            int index = 0;

            this.timer = float.Parse(splitData[index++]);
            this.groupers = int.Parse(splitData[index++]);
            this.redSnappers = int.Parse(splitData[index++]);
        }
    }
}
