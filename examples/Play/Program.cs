// The engine's part for one scripted game: builds each scene the game loads, steps frames and sends
// the clicks, mouse drags, axes and keys a player would. The game's own log shows, with the texts on
// screen at each step.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

Random.InitState(7);
Engine.BuildScene = Scenes.Build;
SceneManager.LoadScene("Title");
Engine.Step();

Show("Title: the dropdown sample's button clicked with no choice");
var sample = Object.FindObjectOfType<DropdownSample>();
sample.OnButtonClick();
Show($"dropdown text: {Scenes.Shown("Selection")}");
var dropdowns = Object.FindObjectsOfType<TMP_Dropdown>();
(dropdowns[0].value, dropdowns[1].value) = (1, 2);
Show("Title: options 1 and 2 chosen, the button clicked");
sample.OnButtonClick();
Show($"dropdown text: {Scenes.Shown("Selection")}");

Show("Title: Play clicked");
Object.FindObjectOfType<Title>().PlayGame();
// The first frame ends by building whatever scene PlayGame requested, and the second frame runs
// that scene's Start calls.
Engine.Step(2);

Show("The hero is dragged to the right exit");
var hero = GameObject.FindGameObjectsWithTag("PlayerTag").First(p => p.name == "Hero");
Hand.Drag(hero, new Vector3(10.5f, -1));
Show($"hero at {hero.transform.position}, placed: {hero.GetComponent<PutItem>().isPlaced}");

Show("Waiting at the exit for a mummy");
var manager = GameManager.Instance;
for (int i = 0; i < 1500 && manager.mummiesCaught == 0; i++) Engine.Step();
ShowHud();

Show("The hero walks left and up, dropping a banana peel (J) and a barrel (K)");
Input.SetAxis("Horizontal", -1);
Input.SetAxis("Vertical", 1);
for (int i = 0; i < 40; i++)
{
    // A pressed key reads as down during the next frame only, so each key is down for exactly one
    // frame.
    if (i == 10) Input.PressKey(KeyCode.J);
    if (i == 25) Input.PressKey(KeyCode.K);
    Engine.Step();
}
Input.SetAxis("Horizontal", 0);
Input.SetAxis("Vertical", 0);
var controller = hero.GetComponent<PlayerController>();
Show($"hero at {hero.transform.position}; peels left: {controller.GetRemainingBananas()}, barrels left: {controller.GetRemainingBarrels()}");

Show("Waiting for the next mummy; the barrel is dragged onto its drawn path, and it re-plans");
LineRenderer line = null;
// Frames are stepped in the iterator, so the mummy is looked up before the first frame runs;
// GetPosition(3) below needs at least four points.
for (int i = 0; i < 1500 && (line == null || line.positionCount < 5); i++, Engine.Step())
    line = Object.FindObjectOfType<MummyController>()?.GetComponent<LineRenderer>();
var barrel = Object.FindObjectOfType<Barrel>().gameObject;
Hand.Drag(barrel, line.GetPosition(3));
Show($"barrel at {barrel.transform.position}");
ShowHud();

Show("Frames run until a mummy reaches an exit");
for (int i = 0; i < 6000 && Engine.RequestedScene != "EndScene"; i++) Engine.Step();
// The end scene is built at the end of the frame that asked for it; this extra frame runs its
// Start calls before its texts are read.
Engine.Step();
Show($"End screen: {Scenes.Shown("Time Used")} | {Scenes.Shown("Mummies Caught")}");

Show("End screen: Quit clicked");
Object.FindObjectOfType<EndSceneController>().QuitGame();
Show($"quit: {Application.quitRequested}");
return Application.quitRequested ? 0 : 1; // the example ends on the game's quit

void Show(string line) => System.Console.WriteLine($"== {line}");
void ShowHud() => Show($"HUD: {Scenes.Shown("Timer")} | {Scenes.Shown("Mummies Caught")}");
