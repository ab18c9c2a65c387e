/*
 * Runs a timed challenge that needs two groupers, two red snappers and one yellowfin tuna within
 * 75 seconds, scaled by difficulty. Start sets the time and subscribes to player catches, and
 * onClose unsubscribes. Each prey catch bumps the matching counter and refreshes the list of
 * remaining goals. Progress is saved as four fields, timer, groupers, red snappers and tunas,
 * joined by the separator's first character.
 */
using UnityEngine;

public class Task5 : Task
{
    private static readonly float TASK_TIME = 75;
    private int groupers = 0;
    private int redSnappers = 0;
    private int tunas = 0;

    private int needGroupers = 2;
    private int needRedSnappers = 2;
    private int needTunas = 1;

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            // Only unmet goals are listed. For example, with 2 groupers, 1 snapper and 0 tunas,
            // the text shows the time, Red Snappers : 1 and Yellowfin tunas : 1.
            if (groupers < needGroupers)
                description += "Groupers : " + (needGroupers - groupers) + "\n";
            if (redSnappers < needRedSnappers)
                description += "Red Snappers : " + (needRedSnappers - redSnappers) + "\n";
            if (tunas < needTunas)
                description += "Yellowfin tunas : " + (needTunas - tunas) + "\n";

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
            // Prey of any other type still reaches the completion check and the update below
            // without changing a counter.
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

            // The counters are capped at their needs, so exact equality on all three means every
            // goal is reached.
            if (groupers == needGroupers && redSnappers == needRedSnappers && tunas == needTunas)
                this.complete();

            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        // The field order here must match the order that unpacking reads.
        packData += this.timer + separator;
        packData += this.groupers + separator;
        packData += this.redSnappers + separator;
        packData += this.tunas;

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        // Anything other than four parts is ignored, and the current progress stays as it is.
        if (splitData.Length == 4)
        {
            int index = 0;

            this.timer = float.Parse(splitData[index++]);
            this.groupers = int.Parse(splitData[index++]);
            this.redSnappers = int.Parse(splitData[index++]);
            this.tunas = int.Parse(splitData[index++]);
        }
    }
}
