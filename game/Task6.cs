/*
 * Runs a timed challenge that needs three groupers, three red snappers and three yellowfin tunas
 * within 120 seconds, scaled by difficulty. Start subscribes to player catches and onClose
 * unsubscribes. Each prey catch updates its counter and refreshes the goals shown. The timer and
 * the three counts are saved and restored in a fixed order, joined by the separator's first
 * character.
 */
using UnityEngine;

public class Task6 : Task
{
    private static readonly float TASK_TIME = 120;
    private int groupers = 0;
    private int redSnappers = 0;
    private int tunas = 0;

    private int needGroupers = 3;
    private int needRedSnappers = 3;
    private int needTunas = 3;

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            // A kind's line is dropped when its count reaches three.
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
            // Each counter only climbs up to its need. For example, a fourth grouper leaves
            // groupers at 3.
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

            // All three counters must equal their needs, which the caps make the same as every
            // goal being met.
            if (groupers == needGroupers && redSnappers == needRedSnappers && tunas == needTunas)
                this.complete();

            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        // The layout is timer, groupers, red snappers, tunas, which is the order unpacking reads.
        packData += this.timer + separator;
        packData += this.groupers + separator;
        packData += this.redSnappers + separator;
        packData += this.tunas;

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        // Progress is restored only when exactly four parts are present; otherwise it is left
        // untouched.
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
