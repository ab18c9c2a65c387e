/*
 * Runs a timed challenge to catch prey totalling over 300 in weight within 150 seconds, scaled by
 * difficulty. Start subscribes to player catches and onClose unsubscribes. Each prey catch adds to
 * the weight and refreshes the task. The timer and the weight are saved joined by the separator's
 * first character.
 */
using UnityEngine;

public class Task9 : Task
{
    private static readonly float TASK_TIME = 150;
    private float weight = 0;

    private float need = 300;

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            // The remaining weight is always shown, after round is applied to it.
            description += "Weight : " + round(need - weight) + "\n";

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
            // The weight of every kind of prey counts toward the total.
            weight = round(weight + prey.weight);
            // The test is strictly greater than. For example, 290 plus 12 gives 302, which
            // completes the task, while exactly 300 does not.
            if (weight > need)
                this.complete();
            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        packData += this.timer + separator;
        packData += this.weight;

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        if (splitData.Length == 2)
        {
            int index = 0;

            this.timer = float.Parse(splitData[index++]);
            this.weight = float.Parse(splitData[index++]);
        }
    }
}
