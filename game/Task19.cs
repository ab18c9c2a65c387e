/*
 * Runs a timed challenge to catch three injured white sharks. Start scales the base time by the
 * difficulty ratio and subscribes to player catches. Each qualifying catch advances the count and
 * refreshes the task, and onClose removes the handler. Progress is saved as the timer and the
 * shark count, joined by the first character of the separator.
 */
using UnityEngine;

public class Task19 : Task
{
    private static readonly float TASK_TIME = 100;
    private int shark = 0;
    private int needShark = 3;

    public override string description
    {
        get
        {
            string description = string.Empty;

            description += "Time : " + timeLimit + "\n";
            // This line shows only while sharks remain, so it disappears once three are caught.
            if (shark < needShark)
                description += "Sharks : " + (needShark - shark) + "\n";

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
        Predator predator = fish as Predator;
        // Uninjured predators and all prey are ignored, and the count stops at needShark.
        if (predator != null && predator.isInjured)
        {
            switch (predator.type)
            {
                case Fish.Type.WhiteShark:
                    if (shark < needShark)
                        shark++;
                    break;
            }
            if (shark == needShark)
                this.complete();
            this.update();
        }
    }

    public override string packing()
    {
        string packData = string.Empty;

        packData += this.timer + separator;
        packData += this.shark;

        return packData;
    }

    public override void unpacking(string data)
    {
        string[] splitData = data.Split(separator[0]);
        // Data that does not split into exactly two parts leaves the current progress unchanged.
        if (splitData.Length == 2)
        {
            int index = 0;

            this.timer = float.Parse(splitData[index++]);
            this.shark = int.Parse(splitData[index++]);
        }
    }
}
