/*
 * Tutorial state that shows comics inside the TutorialManager's comics panel. onNextClick steps
 * through a list of image names, adding a new comics instance at each step. Finishing marks the
 * tutorial complete and pops the state; skipping pops without completing. Bug info comics reuse
 * one instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class PTutorialState : BaseState
{
	private TutorialManager tutorGUI;

	private int currentComicsIndex;

	private GameObject bugInfoGO;

	private GameObject currentComicsPrefab;
	private string comicsImagesPath;
	private List<string> comicsImages;

	public override void OnEnter()
	{
		base.OnEnter();

        // The TutorialManager is found on the object tagged MainObject, and its existing hints are
        // destroyed on entry.
        tutorGUI = GameObject.FindGameObjectWithTag("MainObject").GetComponent<TutorialManager>();
        tutorGUI.destroyAllHints();
	}

	public override void OnExit()
	{
		base.OnExit();
		comicsImages = null;

		if (tutorGUI != null)
		{
			tutorGUI = null;
		}

		// References are cleared first so that assets used only by this state can be unloaded.
		Resources.UnloadUnusedAssets();
	}

	public void showComix(GameObject prefab, int id, string path, string image)
	{
		comicsImages = new List<string>();
		comicsImages.Add(image);
		showSequenceOfComicses(prefab, id, path, comicsImages);
	}

	public void showSequenceOfComicses(GameObject prefab, int id, string path, List<string> images)
	{
		currentComicsPrefab = prefab;
		currentComicsIndex = 0;

		comicsImagesPath = path;
		comicsImages = images;
		// The bool marks the last image, so here it is true only when the list has one entry.
		showComix(images.Count == 1, id, comicsImagesPath, comicsImages[0]);
	}

	private void showComix(bool single, int id, string tutorPath, string tutorName)
	{
		GameObject comx = NGUITools.AddChild(tutorGUI.tutorialComicsPanel, currentComicsPrefab);
		comx.transform.position = Vector2.zero;
		comx.GetComponent<TutorialComics>().init(single, id, tutorPath, tutorName);
	}

	public void showBugComix(GameObject prefab, string bugName)
	{
		// Created once and reused, so later calls only re-init it with a new bug name.
		if (bugInfoGO == null)
		{
			bugInfoGO = NGUITools.AddChild(tutorGUI.tutorialComicsPanel, prefab);
			bugInfoGO.transform.position = Vector2.zero;
		}
        bugInfoGO.GetComponent<BugTutorialComics>().init(bugName);
	}

	public void onNextClick(int id)
	{
		currentComicsIndex++;
		// For three images, index 0 shows with false, index 1 with false and index 2 with true (2
		// == 3 - 1); the next click reaches 3 and completes.
		if (currentComicsIndex < comicsImages.Count)
			showComix(currentComicsIndex == comicsImages.Count - 1, id, comicsImagesPath, comicsImages[currentComicsIndex]);
		else
			onOKClick(id);
	}

	public void onSkipClick(int id)
	{
		currentComicsIndex = 0;
		comicsImages = null;
		States.Pop();
	}

	public void onOKClick(int id)
	{
		// With id equal to TutorialManager.NONE, nothing is marked complete; the state is popped
		// either way.
		if (id != TutorialManager.NONE)
		{
			Global.instance.completeTutorial(id);
		}
		currentComicsIndex = 0;
		if (comicsImages!=null)
			comicsImages = null;
		States.Pop();
	}
}
