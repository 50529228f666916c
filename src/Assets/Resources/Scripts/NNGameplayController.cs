/*
 * Runs one round of the game: it drops a new word bot into the grid on a timer, turns mouse
 * gestures into drags of grid bots or network atoms, resolves where a drag ends (combo, jewel
 * joining, first nanocule or snap back), keeps the score and ends the round as won or lost. Update
 * is the only input entry point. A mouse-down raycast picks the object. Every held frame goes
 * through checkTouchMoved, and mouse-up sends the object to the grid or network handler. The
 * fields selectedNanoBot, lastTouch, touchMoved and swipeDirectionIsLateral hold the state of the
 * current gesture, and the handlers share them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NNGameplayController : MonoBehaviour
{
    public NNVocabularySetAccessor vocabAccess;
    public NNGridController gridControl;
    public NNNanoculeController nanoculeController;
    public NNNanobotFactory nnFactory;
    /// <summary>
    /// Seconds that playGame waits between two drops.
    /// </summary>
    private float timeBetweenDrops = 4.0f;
    /// <summary>
    /// Static, so the value is shared by every instance and is not reset by a scene load. Start
    /// sets it back to playing, and the win and lose paths change it.
    /// </summary>
    public static GameState gameState = GameState.waiting;
    private bool didColorNeighbors = false;
    private bool draggingNanoStartedInNetwork = false;

    private int score = 0;
    /// <summary>
    /// Each dropped word is added here and passed to the factory on every drop, so the factory is
    /// given all words used so far in this round.
    /// </summary>
    private ArrayList existingNNWords;
    public GUIStyle scoreStyle;
    /// <summary>
    /// Largest local distance at which getNanoUnderneath still counts the nearest grid bot as under
    /// the dragged one.
    /// </summary>
    private float kNanobotOverlapRadius = 1.25f;
    private bool firstCellUsed = false;

    private GameObject selectedNanoBot;
    private Vector3 selectedNanoStartPos;
    private bool swipeDirectionIsLateral;
    private Vector2 lastTouch;
    private bool touchMoved;
    /// <summary>
    /// The value of both is the bit union of shape and texture. performCombos sets each value
    /// directly rather than by OR-ing.
    /// </summary>
    private enum Combo {none = 0, shape = 1, texture = 2, both = 3};
    private enum GameplayArea {Grid, Network};

    public Texture2D popableTexture;
    
    public enum GameState {waiting, playing, won, lost}
    /// <summary>
    /// Draws the score as the label of a fixed-pixel button, which the GUI style shapes. The
    /// button's click result is ignored.
    /// </summary>
    void OnGUI()
    {
        GUI.Button(new Rect(700, 70, 150, 70), "" + score, scoreStyle);
    }

    /// <summary>
    /// Start runs as a coroutine. The round is marked as playing at once, but the first drop only
    /// starts one second later.
    /// </summary>
    IEnumerator Start()
    {
        gameState = GameState.playing;
        existingNNWords = new ArrayList();

        yield return new WaitForSeconds(1);
        StartCoroutine("playGame");
        score = 0;
    }

    /// <summary>
    /// Each pass either drops a bot and waits timeBetweenDrops, or ends the round when the grid
    /// holds 20 bots, which equals its 5 by 4 cells. doLose changes gameState, so the loop exits
    /// without a yield.
    /// </summary>
    IEnumerator playGame()
    {
        while (gameState == GameState.playing)
        {
            if (gridControl.gridNanos.Count >= 20)
            {
                doLose();
            }
            else
            {
                dropNextNano();
                yield return new WaitForSeconds(timeBetweenDrops);
            }
        }
    }

    /// <summary>
    /// Creates a bot whose word is not yet in existingNNWords, starts its drop animation in the
    /// grid, then records its word.
    /// </summary>
    private void dropNextNano()
    {
        GameObject newNano = nnFactory.createRandomNanoBotNotIn(existingNNWords);
        gridControl.addNanobot(newNano);
        existingNNWords.Add(newNano.GetComponent<NNNanobot>().nnWord);
    }

    /// <summary>
    /// Marks the matched pair as poppable. If extras is positive, it also marks up to extras bots
    /// drawn from the union of both bots' orthogonal neighbours, with the pair itself removed. They
    /// are taken in list order: nano1's neighbours (left, right, above, below), then any new ones
    /// from nano2. With extras 2 and five candidates, only the first two are marked. With fewer
    /// candidates than extras, all of them are marked.
    /// </summary>
    private void makePopable(GameObject nano1, GameObject nano2, int extras = 0)
    {
        ((NNNanobot)nano1.GetComponent("NNNanobot")).makePopable();
        ((NNNanobot)nano2.GetComponent("NNNanobot")).makePopable();

        if(extras > 0)
        {
            ArrayList neigh1 = gridControl.getNeighborNanosTo(nano1);
            ArrayList neigh2 = gridControl.getNeighborNanosTo(nano2);

            foreach(GameObject g2 in neigh2)
            {
                if(!neigh1.Contains(g2))
                {
                    neigh1.Add(g2);
                }
            }

            if(neigh1.Contains(nano1))
            {
                neigh1.Remove(nano1);
            }

            if(neigh1.Contains(nano2))
            {
                neigh1.Remove(nano2);
            }

            for(int i = 0; i < extras; i++)
            {
                if(neigh1.Count > i)
                {
                    ((GameObject)neigh1[i]).GetComponent<NNNanobot>().makePopable();
                } 
            }
        }
    }

    /// <summary>
    /// Selecting the bot scales it up and records its start position. isOnTop is captured at grab
    /// time and is not updated during the drag.
    /// </summary>
    private void doMouseDownOnNanobot(GameObject nanobot)
    {
        NNSFXManager.playSFX(NNSFXManager.SFXType.GrabCreature, 0, 1);
        setSelectedNanoculeBot(nanobot);
        selectedNanoBot.GetComponent<NNNanobot>().isOnTop = gridControl.isNanoOnTop(selectedNanoBot);
    }

    /// <summary>
    /// Runs on held frames only until the gesture first moves, because touchMoved stays true for
    /// the rest of the gesture. A bot that is not on top of its column and sits more than 2 units
    /// from its start is released. The 0.91 scale and the forward move roughly undo the 1.1 scale
    /// and the back move applied on selection.
    /// </summary>
    private void doMouseHeldInGrid()
    {
        if(!gridControl.isNanoOnTop(selectedNanoBot))
        {
            if(Vector3.Distance(selectedNanoBot.transform.localPosition, selectedNanoStartPos) > 2.0f)
            {
                snapSelectedBotBack();
                iTween.ScaleBy(selectedNanoBot, Vector3.one * 0.91f, 0.25f);
                iTween.MoveBy(selectedNanoBot, Vector3.forward, 0.25f);
                setSelectedNanoculeBot(null);
            }
        }
    }
    
    /// <summary>
    /// Bots that are not on top of their column move at half speed along the single axis fixed by
    /// the gesture's first movement. For example, a lateral swipe with delta (10, 4) moves by (5,
    /// 0). A top bot follows the full delta. The pixel delta becomes local units through the two
    /// scale constants.
    /// </summary>
    private void doMouseMovedInGrid(Vector2 deltaTouch)
    {
        Vector3 pos = selectedNanoBot.transform.localPosition;

        if(!gridControl.isNanoOnTop(selectedNanoBot))
        {
            if(swipeDirectionIsLateral)
            {
                deltaTouch.x /= 2;
                deltaTouch.y = 0;
            }
            else
            {
                deltaTouch.x = 0;
                deltaTouch.y /= 2;
            }
        }

        pos += (Vector3)deltaTouch * NNConvenienceFuncs.kScreenScale * NNConvenienceFuncs.kTouchScale;
        selectedNanoBot.transform.localPosition = pos;

        // Runs once per gesture, and Update clears the flag on mouse-up. Every grid bot except the
        // dragged bot and its orthogonal neighbours is darkened, which shows the valid combo
        // partners.
        if(!didColorNeighbors)
        {
            didColorNeighbors = true;

            ArrayList neighbors = gridControl.getNeighborNanosTo(selectedNanoBot);
            foreach(GameObject g in gridControl.gridNanos)
            {
                if(neighbors.Contains(g))
                {
                    g.GetComponent<NNNanobot>().setToDefaultColor();
                }
                else
                {
                    g.GetComponent<NNNanobot>().setToDarkerColor();
                }
            }

            selectedNanoBot.GetComponent<NNNanobot>().setToDefaultColor();
        }  

        GameplayArea area = getGamePlayArea(lastTouch);

        Vector3 bodyCenter = selectedNanoBot.transform.FindChild("Body").renderer.bounds.center;

        // The body's bounds centre is the probe point. An atom under it takes the focus from any
        // other atom. If nothing is under it, the focus is dropped. If a grid bot is under it, the
        // focus is left as it is.
        GameObject targetNano = getNanoUnderneath(bodyCenter, area);

        if(targetNano != null && targetNano.tag == "NanoAtom")
        {
            if(nanoculeController.getFocussedNanocule() != targetNano)
            {
                if(nanoculeController.getFocussedNanocule() != null)
                {
                    nanoculeController.setFocusOffFocussedNanoculeBot();
                }
                nanoculeController.setFocusOnNanoculeBot(targetNano);
            }
        }
        else if(targetNano == null && nanoculeController.getFocussedNanocule() != null)
        {
            nanoculeController.setFocusOffFocussedNanoculeBot();
        }
    }

    /// <summary>
    /// nanoMustSnap begins true. Only a successful jewel join, or a successful first nanocule,
    /// keeps the bot where it was released.
    /// </summary>
    private void doMouseUpWithNano()
    {
        bool nanoMustSnap = true;

        // Reverses the Vector3.back move applied when the bot was selected.
        iTween.MoveBy(selectedNanoBot, Vector3.forward, 0.25f);

        GameplayArea area = getGamePlayArea(lastTouch);
        
        Vector3 pos = selectedNanoBot.transform.localPosition;

        // In the network area the body's bounds centre is the drop point, not the bot's local
        // position, matching the probe used while dragging.
        if(area == GameplayArea.Network)
        {
            pos = selectedNanoBot.transform.FindChild("Body").renderer.bounds.center;
        }

        GameObject nanoUnderneath = getNanoUnderneath(pos, area);

        print("area: " + area + ", nanoUnderneath: " + (nanoUnderneath == null ? "NULL" : nanoUnderneath.name));

        NNNanobot botUnderneath = nanoUnderneath ? (NNNanobot)nanoUnderneath.GetComponent("NNNanobot") : null;
        NNNanobot dragNanobot = (NNNanobot)selectedNanoBot.GetComponent("NNNanobot");

        // A tap with no movement on a poppable bot pops and destroys it. The checks below still
        // run on the same frame.
        if(!touchMoved && ((NNNanobot)selectedNanoBot.GetComponent("NNNanobot")).isPoppable)
        {
            popNanobot(selectedNanoBot);
        }

        if(nanoUnderneath != null)
        {
            // Dropped on another grid bot, the dragged bot scores only as a neighbour combo. The
            // target is punch-scaled whether or not the combo succeeds.
            if(nanoUnderneath.tag == "Nano")
            {
                if(!performCombos(nanoUnderneath, selectedNanoBot))
                {
                    punishBotMatchFailure(selectedNanoBot, nanoUnderneath);
                }

                iTween.PunchScale(nanoUnderneath, Vector3.one * 2, 0.4f);
            }
            else if(nanoUnderneath.tag == "NanoAtom")
            {
                // The relationship list belongs to the atom under the drop. The drag counts as a
                // join only if the dragged word's title appears in it.
                NNWordRelationship[] relWords = vocabAccess.getRelationshipWordsFor(botUnderneath.title);

                bool matchFound = false;

                foreach(NNWordRelationship wordRel in relWords)
                {
                    if(wordRel.title == dragNanobot.title)
                    {
                        nanoMustSnap = false;
                        rewardSuccessfullJewelJoining(selectedNanoBot, nanoUnderneath);
                        matchFound = true;
                        break;
                    }
                }

                if(!matchFound)
                {
                }
            }

            if(nanoculeController.getFocussedNanocule() != null)
            {
                nanoculeController.setFocusOffFocussedNanoculeBot();
            }
        }
        else if(nanoculeController.isNanoOverNanocule(selectedNanoBot.transform))
        {
            nanoMustSnap = !nanoculeController.addFirstNanocule(selectedNanoBot);

            if(!nanoMustSnap)
            {
                gridControl.removeBotFromGrid(selectedNanoBot);
            }
        }

        if(nanoMustSnap)
        {
            snapSelectedBotBack();
        }
    }

    /// <summary>
    /// Starts a network drag. The atom's word is the part of its name before the first ':', so a
    /// name such as "abc:1" gives "abc". Grid bots related to that word are coloured by their
    /// relationship.
    /// </summary>
    private void doMouseDownOnNetworkWord(GameObject networkWord)
    {
        setSelectedNanoculeBot(networkWord);

        draggingNanoStartedInNetwork = true;
        string networkWordTitle = networkWord.name.Split(":"[0])[0];
        
      
        NNWordRelationship[] relWords = vocabAccess.getRelationshipWordsFor(networkWordTitle);
        lightUpRelatedWords(relWords);
        selectedNanoBot.GetComponent<NNNanobot>().isOnTop = true;
    }

    /// <summary>
    /// The atom itself does not move. On the first moved frame, a drag node is created at the atom
    /// with a grey half-transparent line to it. After that, only the node is moved, and only
    /// vertically because the x delta is zeroed.
    /// </summary>
    private void doMouseHeldInNetwork(Vector2 deltaTouch)
    {
        Vector3 pos = selectedNanoBot.transform.localPosition;
        deltaTouch.x = 0;

        pos += (Vector3)deltaTouch * NNConvenienceFuncs.kScreenScale * NNConvenienceFuncs.kTouchScale;
        
        if(touchMoved && draggingNanoStartedInNetwork)
        {
            if(nanoculeController.nanoculeDragNode == null)
            {
                nanoculeController.nanoculeDragNode = new GameObject();
                nanoculeController.nanoculeDragNode.transform.position = selectedNanoBot.transform.position;

                NNLineRenderer lr = (NNLineRenderer)Camera.main.GetComponent("NNLineRenderer");
                lr.addLine(selectedNanoBot.transform, nanoculeController.nanoculeDragNode.transform, new Color(0.5f, 0.5f, 0.5f, 0.5f));
            }

            pos = nanoculeController.nanoculeDragNode.transform.position;
            pos.y += deltaTouch.y * NNConvenienceFuncs.kScreenScale * NNConvenienceFuncs.kTouchScale;
            pos.x += deltaTouch.x * NNConvenienceFuncs.kScreenScale * NNConvenienceFuncs.kTouchScale;

            nanoculeController.nanoculeDragNode.transform.position = pos;
        }
    }

    /// <summary>
    /// The drop point is the drag node when one exists, otherwise the atom's own position. It
    /// counts as a connection only if the gesture began in the network and moved, and it landed on
    /// a different atom whose related words include the dragged title.
    /// </summary>
    private void doMouseButtonUpWithNanoAtom()
    {
        GameplayArea area = getGamePlayArea(lastTouch);
        Vector3 pos = selectedNanoBot.transform.localPosition;
        if(nanoculeController.nanoculeDragNode != null) pos = nanoculeController.nanoculeDragNode.transform.position;
        GameObject nanoUnderneath = getNanoUnderneath(pos, area);

        NNNanobot botUnderneath = nanoUnderneath ? (NNNanobot)nanoUnderneath.GetComponent("NNNanobot") : null;
        NNNanobot dragNanobot = (NNNanobot)selectedNanoBot.GetComponent("NNNanobot");

        bool matchFound = false;
        if(draggingNanoStartedInNetwork && nanoUnderneath != null && nanoUnderneath.tag == "NanoAtom" && touchMoved)
        {
            NNWordRelationship[] relWords = vocabAccess.getRelationshipWordsFor(botUnderneath.title);
            foreach(NNWordRelationship wordRel in relWords)
            {

                if(wordRel.title == dragNanobot.title && selectedNanoBot != nanoUnderneath)
                {
                    string relationship = wordRel.getRelationshipType();
                    // A valid connection fires a grid combo sized by its relationship type and
                    // adds a coloured line between the two atoms.
                    doGridCombo(relationship);
                    makeAdditionalConnection(selectedNanoBot, nanoUnderneath, wordRel);
                    matchFound = true;
                    break;
                }
            }
        }
        
        // Destroy takes effect only at the end of the frame, so the drag node still compares
        // non-null below, and a failed drag removes its placeholder line with popLast.
        if(nanoculeController.nanoculeDragNode != null) Destroy(nanoculeController.nanoculeDragNode);
        if(!matchFound)
        {
            NNLineRenderer lr = (NNLineRenderer)Camera.main.GetComponent("NNLineRenderer");
            if(nanoculeController.nanoculeDragNode != null)
            {
                lr.popLast();
                nanoculeController.nanoculeDragNode = null;
            }
        }

        nanoculeController.nanoculeDragNode = null;
    }

    /// <summary>
    /// Marks whole rows poppable from the bottom row up. s covers all 4 rows, m covers 3, f and c
    /// cover 2, p covers 1, and any other string does nothing.
    /// </summary>
    private void doGridCombo(string relationship)
    {
        print("doGridCombo: " + relationship);
        switch(relationship)
        {
            case "s":
                gridControl.popRows(4);
                break;
            case "m":
                gridControl.popRows(3);
                break;
            case "f":
                gridControl.popRows(2);
                break;
            case "c":
                gridControl.popRows(2);
                break;
            case "p":
                gridControl.popRows(1);
                break;
        }
    }

    private void Update()
    {
        // doWin sets gameState to won before its first yield, so the coroutine starts only once
        // even though this check runs every frame.
        if(gameState != GameState.won && nanoculeController.nanoculeBots.Count >= 5)
        {
            StartCoroutine("doWin");
        }

        if(Input.GetMouseButtonDown(0))
        {
            touchMoved = false;
            lastTouch = Input.mousePosition;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if(Physics.Raycast(ray, out hit, 100))
            {
                // Grid bots can be grabbed only once their drop animation has finished and set
                // hasDropped. Bots still falling are ignored.
                if(hit.collider.gameObject.tag == "Nano" && ((NNNanobot)hit.collider.gameObject.GetComponent("NNNanobot")).hasDropped)
                {
                    doMouseDownOnNanobot(hit.collider.gameObject);
                }
                else if(hit.collider.gameObject.tag == "NanoAtom")
                {
                    doMouseDownOnNetworkWord(hit.collider.gameObject);
                }
            }
        }

        if(Input.GetMouseButton(0) && selectedNanoBot != null)
        {
            // Called on every held frame, including those with no selection-specific handling, so
            // lastTouch keeps following the pointer.
            Vector2 deltaTouch = checkTouchMoved();

            if(selectedNanoBot.tag == "Nano")
            {
                if(touchMoved)
                {
                    doMouseMovedInGrid(deltaTouch);
                }
                else
                {
                    doMouseHeldInGrid();
                }
            }
            else
            {
                doMouseHeldInNetwork(deltaTouch);
            }        
        }

        if(Input.GetMouseButtonUp(0))
        {
            // Reset on every release, even when nothing was selected, so the next grid drag
            // recolours the neighbours again.
            didColorNeighbors = false;
            if(selectedNanoBot != null)
            {
                // Undoes the 1.1 selection scale before the release is resolved.
                iTween.ScaleBy(selectedNanoBot, Vector3.one * 0.91f, 0.25f);

                if(selectedNanoBot.tag == "Nano")
                {
                    doMouseUpWithNano();
                }
                else
                {
                    doMouseButtonUpWithNanoAtom();
                }

                setSelectedNanoculeBot(null);
                draggingNanoStartedInNetwork = false;
            }
        }
    }

    /// <summary>
    /// nanobot1 is the target and nanobot2 is the dragged bot. The pair must be orthogonal
    /// neighbours in the grid. A shared soundClass gives texture, a shared partOfSpeech gives
    /// shape, and both together give both. Points are the product of the two words' res stages. For
    /// stages 2 and 3 with both, the score is 2*3*2 = 12 and 6 extra bots are marked. Texture adds
    /// 2 extras, and shape adds none.
    /// </summary>
    private bool performCombos(GameObject nanobot1, GameObject nanobot2)
    {
        NNNanobot nano1Info = nanobot1.GetComponent<NNNanobot>();
        NNNanobot nano2Info = nanobot2.GetComponent<NNNanobot>();

        Combo comboResult = Combo.none;

        ArrayList nanoNeighbors = gridControl.getNeighborNanosTo(nanobot1);

        if(!nanoNeighbors.Contains(nanobot2))
        {
            return false; //Not neighbors
        }
        
        if(nano1Info.soundClass == nano2Info.soundClass)
        {
            comboResult = Combo.texture;
        }

        if(nano1Info.partOfSpeech == nano2Info.partOfSpeech)
        {
            if(comboResult == Combo.none)
            {
                comboResult = Combo.shape;
            }
            else
            {
                comboResult = Combo.both;
            }
        }

        if(comboResult != Combo.none)
        {
            int extrasPopped = 0;
            int scoreIncrease = NNConvenienceFuncs.getResStageFor(nano1Info.nnWord.title) * NNConvenienceFuncs.getResStageFor(nano2Info.nnWord.title);

            if(comboResult == Combo.texture)
            {
                extrasPopped = 2;
            }
            else if(comboResult == Combo.both)
            {
                extrasPopped = 6;
                scoreIncrease *= 2;
            }

            score += scoreIncrease;
            makePopable(nanobot1, nanobot2, extrasPopped);
        }
        
        // Only the dragged word's res stage is raised after a successful combo.
        if(comboResult != Combo.none)
        {
            NNConvenienceFuncs.upResStageFor(nano2Info.nnWord.title);
        }

        return comboResult != Combo.none;
    }

    /// <summary>
    /// Returns the pointer delta since the previous frame and moves lastTouch forward. The first
    /// non-zero delta of a gesture sets touchMoved and fixes the axis. For example, (3, -7) is
    /// vertical because |3| is not greater than |-7|.
    /// </summary>
    private Vector2 checkTouchMoved()
    {
        Vector2 deltaTouch = (Vector2)Input.mousePosition - lastTouch;
        lastTouch = Input.mousePosition;
        
        if(deltaTouch != Vector2.zero && !touchMoved)
        {
            touchMoved = true;
            swipeDirectionIsLateral = Mathf.Abs(deltaTouch.x) > Mathf.Abs(deltaTouch.y);
        }

        return deltaTouch;
    }

    /// <summary>
    /// Keeps the nanocule controller's selection in step with this one. Passing null clears both
    /// selections without changing the scale.
    /// </summary>
    private void setSelectedNanoculeBot(GameObject selectedNanoculeBotVal)
    {
        selectedNanoBot = selectedNanoculeBotVal;
        
        nanoculeController.setSelectedNanoBot(selectedNanoculeBotVal);

        if(selectedNanoculeBotVal != null)
        {
            scaleUpSelectedNanoBot();
        }
    }

    /// <summary>
    /// The start position is read right after the tweens are started, so snapSelectedBotBack
    /// returns the bot to where it was before they moved it. Network atoms are only scaled, not
    /// moved in depth.
    /// </summary>
    private void scaleUpSelectedNanoBot()
    {
        iTween.ScaleBy(selectedNanoBot, Vector3.one * 1.1f, 0.25f);

        if(selectedNanoBot.tag != "NanoAtom")
        {
            iTween.MoveBy(selectedNanoBot, Vector3.back, 0.25f);
        }

        selectedNanoStartPos = selectedNanoBot.transform.localPosition;
    }

    /// <summary>
    /// Removing the bot from the grid first makes the bots above it shift down before it is
    /// destroyed. Each pop is worth 5 points.
    /// </summary>
    private void popNanobot(GameObject nanobot)
    {
        gridControl.removeBotFromGrid(nanobot);
        Destroy(nanobot);
        score += 5;
    }

    private void makeAdditionalConnection(GameObject nano, GameObject relatedNanoAtom, NNWordRelationship rel)
    {
        // The line colour comes from the c, f, s and m flags of the relationship.
        Color targetColour = NNConvenienceFuncs.getColorForRelationships(rel.c,rel.f,rel.s,rel.m);
        NNLineRenderer lr = (NNLineRenderer)Camera.main.GetComponent("NNLineRenderer");
        lr.addLine(nano.transform, relatedNanoAtom.transform, targetColour);
    }

    /// <summary>
    /// The bot becomes word-only, is placed into the atom's jewel and leaves the grid, and the bots
    /// above it shift down.
    /// </summary>
    private void rewardSuccessfullJewelJoining(GameObject nano, GameObject relatedNanoAtom)
    {
        nano.GetComponent<NNNanobot>().convertNanoBotToWordOnly(false);

        nanoculeController.placeNanoInJewel(nano, relatedNanoAtom);
        gridControl.removeBotFromGrid(nano);
    }

    /// <summary>
    /// Waits 2 seconds after the win before loading the end scene. The loss path loads its scene at
    /// once.
    /// </summary>
    IEnumerator doWin()
    {
        gameState = GameState.won;
        yield return new WaitForSeconds(2);
        GameObject.Find("_GameManager").GetComponent<NNSceneManager>().loadEndScenePrefab();
    }

    private void doLose()
    {
        gameState = GameState.lost;
        GameObject.Find("_GameManager").GetComponent<NNSceneManager>().loadScoreScenePrefab();
    }

    private void punishBotMatchFailure(GameObject nano1, GameObject nano2)
    {
    }

    /// <summary>
    /// Atoms always return to their local origin. Grid bots return to the position recorded when
    /// they were selected.
    /// </summary>
    private void snapSelectedBotBack()
    {
        if(selectedNanoBot.tag == "NanoAtom")
        {
            selectedNanoStartPos = Vector3.zero;
        }

        iTween.MoveTo(selectedNanoBot, iTween.Hash("position", selectedNanoStartPos, "time", 0.25f, "islocal", true));
    }

    /// <summary>
    /// Null-safe. Each grid bot whose name prefix before ':' equals a related word's title is
    /// recoloured by that relationship's flags.
    /// </summary>
    private void lightUpRelatedWords(NNWordRelationship[] words)
    {
        if(words != null)
        {
            foreach(NNWordRelationship w in words)
            {
                foreach(GameObject gm in gridControl.gridNanos)
                {
                    if(w.title == gm.name.Split(":"[0])[0])
                    {
                        NNNanobot nb = (NNNanobot)gm.GetComponent("NNNanobot");
                        Color targetColour = NNConvenienceFuncs.getColorForRelationships(w.c,w.f,w.s,w.m);
                        nb.setColor(targetColour);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Screen x up to width/1.4, about 71% of the width, is the grid. For example, on a
    /// 1024-pixel-wide screen the grid ends at x 731.4, and anything to the right is the network.
    /// </summary>
    private GameplayArea getGamePlayArea(Vector2 checkPosition)
    {
        if(checkPosition.x <= Screen.width/1.4f)
        {
            return GameplayArea.Grid;
        }
        else
        {
            return GameplayArea.Network;
        }
    }

    /// <summary>
    /// In the grid, this picks the other bot nearest to the given point by local distance. It
    /// returns null when the grid is empty or when the nearest bot is farther than
    /// kNanobotOverlapRadius. In the network, the nanocule controller does the lookup.
    /// </summary>
    private GameObject getNanoUnderneath(Vector3 draggingNanoPos, GameplayArea checkArea)
    {
        GameObject underneath = null;
        float checkOverlapRadius = 99999;
        switch(checkArea)
        {
            case GameplayArea.Grid:
                if(gridControl.gridNanos.Count == 0) return null;
                foreach(GameObject nano in gridControl.gridNanos)
                {
                    if(nano != selectedNanoBot)
                    {
                        float overlapDist = Vector3.Distance(nano.transform.localPosition, draggingNanoPos);


                        if(overlapDist < checkOverlapRadius)
                        {
                            checkOverlapRadius = overlapDist;
                            underneath = nano;
                        }
                    }
                }
                break;
            case GameplayArea.Network:
                underneath = nanoculeController.getNanoAtomForTouch(draggingNanoPos);
                break;
        }

        if(checkArea == GameplayArea.Grid)
        {
            if(checkOverlapRadius > kNanobotOverlapRadius)
            {
                underneath = null;
            }
        }

        return underneath;
    }
}
