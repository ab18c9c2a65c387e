/*
 * Runs level progression: on start it picks a flow from the game mode, then creates task
 * components by index, listens to their fail, complete and update events, and answers
 * objective-dialog confirmations by advancing, retrying or exiting. initTask creates a task and
 * hooks its events, and closeTask unhooks them before the task destroys itself. The static
 * taskIndex is shared by all of this and is also written to and read from PlayerPrefs by save and
 * load.
 */
using UnityEngine;

public class Scenario : MonoBehaviour, Storage
{
	private const string SCENARIO = "Scenario";
	private string separator = ";";
	private static float DELAY = 3;

	/// <summary>
	/// Static, so it is shared by every instance and exposed read-only through levelIndex.
	/// </summary>
	private static int taskIndex = 0;

	public static int levelIndex {
		get {return taskIndex;}
	}

	/// <summary>
	/// Adds a component by its type name, so a Task subclass named Task followed by the index must
	/// exist, e.g. index 2 needs Task2; it becomes Task.current through Task.Awake.
	/// </summary>
	public static Task createTask(int index) {
		string taskName = "Task" + index;
		GameObject taskObject = new GameObject(taskName);
		return taskObject.AddComponent(taskName) as Task;
	}

	private void Start()
	{
		switch(Game.param)
		{
			case Game.Param.Level:
				// Until the tutorial is done, the level task waits for the tutorial's finish event
				// and is then shown after DELAY seconds through showTask.
				if(!Game.tutorialComplete)
				{
					Tutorial tutorial = Tutorial.create();
					tutorial.onFinished += delegate() {
						taskIndex = Game.levelIndex;
						GameMenu.current.objective.onConfirm += onObjectiveConfirm;
						Invoke("showTask", DELAY);
					};
				}
				else
				{
					taskIndex = Game.levelIndex;
					initTask(taskIndex);
					GameMenu.current.objective.onConfirm += onObjectiveConfirm;
				}
				Map.init();
				break;

			case Game.Param.Freestyle:
				GameMenu.current.menuButtons.removeButton(2);
				if(!Game.tutorialComplete)
				{
					Tutorial.create();
				}
				Map.init();
				break;

			case Game.Param.Resume:
				DataStorage.load();
				break;

			case Game.Param.Tutorial:
				GameMenu.current.menuButtons.setButtonState(2, GUIButtonsGrid.ButtonState.Disable);
				Tutorial.create().onFinished += delegate() {
					taskIndex = 0;
					GameMenu.current.objective.onConfirm += onObjectiveConfirm;
					GameMenu.current.menuButtons.setButtonState(2, GUIButtonsGrid.ButtonState.Normal);
					Invoke("showTask", DELAY);
				};
				Map.init();
				break;
		}
		
		// Registered in every mode so that a player exit closes whatever task is running.
		registerPlayerEvents();
	}

	private void onObjectiveConfirm(Objective.Type type)
	{
		switch(type)
		{
			case Objective.Type.Complete:
				// Post-increment: the finished level is reported, then the index advances, e.g.
				// level 3 is reported and level 4 is offered if it is below the limit.
				Game.levelComplete(taskIndex++);
				if(Game.isFree)
				{
					// Free builds stop at maxFreeLevel and show the upgrade dialog, where both
					// confirming and closing exit the player.
					if(taskIndex < Game.maxFreeLevel)
						GameMenu.showObjective(Objective.Type.StartOnly, taskIndex);
					else
					{
						UpgradeDialog dialog = UpgradeDialog.create("Congratulations! You have completed all the levels of this version. Click \'Upgrade\' to purchase the Pro version with more challenging levels, more fish types and freestyle mode.");
						dialog.onConfirm += delegate() {
							Application.OpenURL(Game.ProVersionURL);
							Player.current.exit();
						};
						dialog.onClosed += delegate() {
							Player.current.exit();
						};
					}
				}
				else
				{
					if(taskIndex < Game.maxLevel)
						GameMenu.showObjective(Objective.Type.StartOnly, taskIndex);
					else
					{
						Player.current.exit();
					}
				}
				break;
			// Fail and StartOnly both resume play and recreate the task at the unchanged index, so
			// a failed level restarts.
			case Objective.Type.Fail:
				Game.pause = false;
				HUD.show = true;
				GameMenu.show = false;
				initTask(taskIndex);
				break;
			case Objective.Type.StartOnly:
				Game.pause = false;
				HUD.show = true;
				GameMenu.show = false;
				initTask(taskIndex);
				break;
		}
	}

	private void onPlayerExit()
	{
		Task task = Task.current;
		if(task != null)
			closeTask(task);
		unregisterPlayerEvents();
	}

	private void registerPlayerEvents()
	{
		Player.onExit += onPlayerExit;
	}

	private void unregisterPlayerEvents()
	{
		Player.onExit -= onPlayerExit;
	}

	private void showTask()
	{
		Game.pause = true;
		HUD.show = false;
		GameMenu.showObjective(Objective.Type.StartOnly, taskIndex);
	}

	private void registerTaskEvents(Task task) {
		task.onFailed += onTaskFailed;
		task.onCompleted += onTaskCompleted;
		task.onUpdated += onTaskUpdated;
	}

	private void unregisterTaskEvents(Task task) {
		task.onFailed -= onTaskFailed;
		task.onCompleted -= onTaskCompleted;
		task.onUpdated -= onTaskUpdated;
	}

	private void onTaskFailed(Task task)
	{
		closeTask(task);
		// The task closes at once, while Invoke delays the fail dialog by DELAY seconds.
		Invoke("showFailObjective", DELAY);

	}

	private void onTaskUpdated(Task task)
	{
		HUD.msgText = task.description;
	}

	private void onTaskCompleted(Task task)
	{
		closeTask(task);
		Invoke("showCompleteObjective", DELAY);
	}

	private Task initTask(int index)
	{
		Task task = createTask(index);
		registerTaskEvents(task);
		HUD.msgText = task.description;
		return task;
	}

	private void closeTask(Task task)
	{
		unregisterTaskEvents(task);
		task.close();
		HUD.msgText = string.Empty;
	}

	private void showCompleteObjective()
	{
		Game.pause = true;
		HUD.show = false;
		GameMenu.showObjective(Objective.Type.Complete, taskIndex);
	}

	private void showFailObjective()
	{
		Game.pause = true;
		HUD.show = false;
		GameMenu.showObjective(Objective.Type.Fail, taskIndex);
	}

	public void save()
	{
		// Stored as "index;packed", or "-1;" when no task runs; saving also closes the running
		// task.
		string data = string.Empty;
		Task task = Task.current;
		if(task != null)
		{
			data += taskIndex + separator;
			data += task.packing(); 
			closeTask(task);
		}
		else
			data += -1 + separator + string.Empty;
		PlayerPrefs.SetString(SCENARIO, data);
	}

	public void load()
	{
		if(PlayerPrefs.HasKey(SCENARIO))
		{
			string data = PlayerPrefs.GetString(SCENARIO);
			string[] items = data.Split(separator[0]);
			// Exactly two fields are accepted, so packed task data must not contain ';'. A
			// negative index means no task was running.
			if(items.Length == 2)
			{
				int index = 0;
				taskIndex = int.Parse(items[index++]);
				if(taskIndex >= 0)
				{
					initTask(taskIndex).unpacking(items[index]);
					GameMenu.current.objective.onConfirm += onObjectiveConfirm;
				}
				else
					GameMenu.current.menuButtons.removeButton(2);
			}
		}
	}
}
