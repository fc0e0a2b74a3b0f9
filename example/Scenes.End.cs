/*
 * Builds the end of a level inside menus that already exist. GameSceneEnd finds EndGameMenu and
 * TutorialEnd under root and fills them with labels, stars and buttons through EndLabel, EndStar
 * and the shared Menus helpers. It then hands those pieces to one EndScreen component field by
 * field. Success and failure elements and buttons sit in separate groups, so EndScreen holds each
 * group as one object, and every label starts with empty text.
 */
using UnityEngine;

/// <summary>
/// The end of a level: the EndScreen with the labels, stars, fail sign, result elements and
/// buttons of the "EndGameMenu", the "TutorialEnd" menu's way back, and the time and total
/// comments (on the EndScreen object, which is active from the start so that they hear the finish).
/// </summary>
public static partial class Scenes
{
    static partial void GameSceneEnd(GameObject root)
    {
        // EndGameMenu must already be under root, as GameSceneMenus builds it; otherwise Find
        // returns null and reading gameObject throws.
        GameObject menu = root.transform.Find("EndGameMenu").gameObject;

        // It is a child of root, not of EndGameMenu, which is not open at start. At z 5 with a 20
        // by 14 box, it matches the size of the quads from Quad(20, 14).
        GameObject screenObject = Child(root, "EndScreen", typeof(BoxCollider), typeof(ObserverCollider));
        screenObject.transform.position = new Vector3(0, 0, 5);
        screenObject.GetComponent<BoxCollider>().size = new Vector3(20, 14, 1);
        EndScreen end = screenObject.AddComponent<EndScreen>();

        // Columns by x: -4 holds the player's own results, 0 the centered ones and 4 the world
        // results. Rows step down by 1 unit.
        end.levelName = EndLabel(menu, "LevelName", 0, 4.5f);
        end.timeFont = EndLabel(menu, "Time", -4, 3);
        end.targetTime = EndLabel(menu, "TargetTime", -4, 2);
        end.personalBest = EndLabel(menu, "PersonalBest", -4, 1);
        end.personalBestScore = EndLabel(menu, "PersonalBestScore", -4, 0);
        end.carrerMyBestTime = EndLabel(menu, "CareerBestTime", -4, -1);
        end.carrerMyBest = EndLabel(menu, "CareerBest", 0, -1);
        end.worldBestTime = EndLabel(menu, "WorldBestTime", 4, 1);
        end.worldBestDrift = EndLabel(menu, "WorldBestDrift", 4, 0);
        GameObject ranks = Child(menu, "WorldRanks");
        end.worldRanksTiltle = EndLabel(ranks, "Title", 4, 3);
        end.worldRank = EndLabel(ranks, "WorldRank", 4, 2.5f);
        end.wordTimeRank = EndLabel(ranks, "TimeRank", 4, 2);
        end.particleEmiter = Child(menu, "Particles");
        end.hiScore = Child(menu, "HiScore", typeof(ScreenEdgeAnimation)).GetComponent<ScreenEdgeAnimation>();

        end.elementsSuccess = Child(menu, "ElementsSuccess");
        end.timeScoreFont = EndLabel(end.elementsSuccess, "TimeScore", 0, 3);
        end.stars = new EndScreen.Stars();
        // The x values -1, 0 and 1 put the three stars side by side at y 2 of ElementsSuccess.
        end.stars.star1 = EndStar(end.elementsSuccess, "Star1", -1);
        end.stars.star2 = EndStar(end.elementsSuccess, "Star2", 0);
        end.stars.star3 = EndStar(end.elementsSuccess, "Star3", 1);

        end.elementsFailure = Child(menu, "ElementsFailure");
        end.youCrashed = EndLabel(end.elementsFailure, "YouCrashed", 0, 3);
        end.failSign = Child(end.elementsFailure, "FailSign", typeof(exSprite)).GetComponent<exSprite>();
        end.failSign.color = new Color(1, 0, 0, 1);

        end.buttonsSuccess = Child(menu, "ButtonsSuccess");
        // Only the success group has Next. Both groups get their own Retry at x 0 and Menu at x
        // -3, as separate objects.
        MenusButton<Button>(end.buttonsSuccess, "Next", 3, -4).AddComponent<LoadNextLevelCommand>();
        MenusButton<Button>(end.buttonsSuccess, "Retry", 0, -4).AddComponent<RetryLevelCommand>();
        MenusButton<Button>(end.buttonsSuccess, "Menu", -3, -4).AddComponent<LoadLevelCommand>().levelName = "menu";
        end.buttonsFailure = Child(menu, "ButtonsFailure");
        MenusButton<Button>(end.buttonsFailure, "Retry", 0, -4).AddComponent<RetryLevelCommand>();
        MenusButton<Button>(end.buttonsFailure, "Menu", -3, -4).AddComponent<LoadLevelCommand>().levelName = "menu";

        GameObject timeComment = EndLabel(screenObject, "TimeComment", 0, 2).gameObject;
        ConditionalText timeTexts = timeComment.AddComponent<ConditionalText>();
        // Two ascending limits, 30 and 60, with three texts.
        timeTexts.limits = new[] { 30f, 60f };
        timeTexts.texts = new[] { "LIGHTNING FAST!", "GOOD PACE", "TAKE IT FASTER" };
        timeComment.AddComponent<SetTimeComment>();
        GameObject totalComment = EndLabel(screenObject, "TotalComment", 0, 1.5f).gameObject;
        TotalComments totalTexts = totalComment.AddComponent<TotalComments>();
        totalTexts.noScoreText = "NO SCORE THIS TIME";
        // Four star texts against the three stars built above, plus a separate text for no score.
        totalTexts.starTexts = new[] { "KEEP TRYING", "NOT BAD", "GREAT DRIVING", "PERFECT!" };
        totalComment.AddComponent<SetTotalComment>();

        // TutorialEnd must exist under root just as EndGameMenu does. Its only button goes back to
        // the menu scene.
        GameObject tutorialEnd = root.transform.Find("TutorialEnd").gameObject;
        MenusLabel(tutorialEnd, "Title", "TUTORIAL COMPLETE", 0, 3.5f);
        MenusButton<Button>(tutorialEnd, "Continue", 0, -4).AddComponent<LoadLevelCommand>().levelName = "menu";
    }

    static exSpriteFont EndLabel(GameObject parent, string name, float x, float y)
    {
        // Returns the exSpriteFont, the type the EndScreen label fields take, with its text left
        // empty.
        return MenusLabel(parent, name, "", x, y).GetComponent<exSpriteFont>();
    }

    /// <summary>A star of the end menu: frame 0 empty, frame 1 won.</summary>
    static GameObject EndStar(GameObject parent, string name, float x)
    {
        // Each star gets its own clip instance, all named Star, whereas MenusButton names the clip
        // after its object.
        GameObject star = Child(parent, name, typeof(exSpriteAnimation));
        star.GetComponent<exSpriteAnimation>().defaultAnimation = ScriptableObject.CreateInstance<exSpriteAnimClip>();
        star.GetComponent<exSpriteAnimation>().defaultAnimation.name = "Star";
        star.transform.localPosition = new Vector3(x, 2, 0);
        return star;
    }
}
