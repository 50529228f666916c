/*
 * Keeps a 5 by 4 grid of cells that hold word bots, with row 0 at the bottom. New bots are placed
 * in a random free cell of the lowest row that has one, so each column stays filled from the
 * bottom up. Removing a bot shifts the bots above it down one cell. addNanobot animates a drop,
 * and its completion callback adds the bot to gridNanos and marks it dropped. Only landed bots are
 * therefore listed, even though the cell is reserved at once. The gameplay controller reads
 * gridNanos, the neighbour lists and the on-top test, and asks for rows to be made poppable.
 */
using System.Collections;
using UnityEngine;

public class NNGridController : MonoBehaviour
{
    /// <summary>
    /// x is the column and y the row. A default-built cell has x and y of zero and no nano.
    /// </summary>
    public struct GridCell
    {
        public GameObject nano;
        public int x;
        public int y;
        public GridCell(int xIn, int yIn)
        {
            x = xIn;
            y = yIn;
            nano = null;
        }
    }
    private const int kCellsX = 5;
    private const int kCellsY = 4;
	
	private const int kCellWidth = 128;
	private const int kCellHeight = 160;
    /// <summary>
    /// Indexed as [column][row], with Start creating it as kCellsX columns of kCellsY rows.
    /// </summary>
    private GridCell[][] gridCells;
    /// <summary>
    /// Holds only bots whose drop animation has finished.
    /// </summary>
    public ArrayList gridNanos;

    /// <summary>
    /// Created in Awake so that other scripts' Start methods can read it before this Start runs.
    /// </summary>
    void Awake()
    {
        gridNanos = new ArrayList();
    }

	void Start()
    {
        gridCells = new GridCell[kCellsX][];

        for(int i = 0; i < kCellsX; i++)
        {
            gridCells[i] = new GridCell[kCellsY];
            for(int j = 0; j < kCellsY; j++)
            {
                gridCells[i][j] = new GridCell(i,j);
            }
        }
    }

    /// <summary>
    /// Rows count from the bottom, so popRows(2) marks rows 0 and 1. Bots are only marked poppable
    /// here, not removed. Counts above kCellsY would index past the grid.
    /// </summary>
    public void popRows(int totalRows)
    {
        for(int r = 0; r < totalRows; r++)
        {
            for(int c = 0; c < kCellsX; c++)
            {
                GameObject nano = gridCells[c][r].nano;

                if(nano != null)
                {
                    nano.GetComponent<NNNanobot>().makePopable();
                }
            }
        }
    }

    /// <summary>
    /// Because columns fill from the bottom, a bot is on top when its row plus the open cells in
    /// its column plus one equals kCellsY. For a column with bots in rows 0 and 1, the row 1 bot
    /// gives 1+2+1 = 4, which is on top, and the row 0 bot gives 3, which is not.
    /// </summary>
    public bool isNanoOnTop(GameObject nanobot)
    {
        GridCell cell = getGridCellContainingNano(nanobot);
        int openCellsAbove = calcOpenCellsInColumn(cell.x);
        
        return (1 + openCellsAbove + cell.y) == kCellsY;
    }

    /// <summary>
    /// A bot not found in any cell gives a default cell with x and y of zero and no nano.
    /// </summary>
    public GridCell getGridCellContainingNano(GameObject nano)
    {
        foreach(GridCell[] gc in gridCells)
        {
            foreach(GridCell c in gc)
            {
                if(c.nano == nano)
                {
                    return c;
                }
            }
        }

        return new GridCell();
    }

	/// <summary>
	/// The target cell is reserved at once, so the next drop picks another cell. The target
	/// position is x*128 - 384 and y*160 - 228.57 before screen scaling, so cell (2,1) lands at
	/// (-128, -68.57).
	/// </summary>
	public void addNanobot(GameObject newNanobot)
    {
        GridCell cell = getNextCell();
        GridCell targetCell = gridCells[cell.x][cell.y];
        gridCells[cell.x][cell.y].nano = newNanobot;

        Vector3 targetLocation = new Vector3(targetCell.x * kCellWidth, targetCell.y * kCellHeight, 0);
		targetLocation.x += (-6*64);
		targetLocation.y += (-4*(kCellHeight/2)/1.4f);

        ArrayList parameters = new ArrayList();
        parameters.Add(newNanobot);
        parameters.Add(cell);

        // The bot starts 240 units above y 512 and falls there over 0.5 s. It wobbles for 1 s from
        // 0.5 s, and after a 1.5 s delay it bounces down onto its cell over 0.5 s, and then the
        // landed callback runs.
        Vector3 intermediateLocation = targetLocation;
        intermediateLocation.y = 512;
        Vector3 startLocation = intermediateLocation;
        startLocation.y += (80 * 3);
        newNanobot.transform.position = startLocation * NNConvenienceFuncs.kScreenScale;

        iTween.MoveTo(newNanobot, iTween.Hash("position", intermediateLocation * NNConvenienceFuncs.kScreenScale, "time", 0.5, "easeType", iTween.EaseType.easeInExpo, "islocal", false));
        iTween.PunchRotation(newNanobot, iTween.Hash("amount", Vector3.forward * 50, "time", 1, "delay", 0.5f));
        iTween.MoveTo(newNanobot, iTween.Hash("position", targetLocation * NNConvenienceFuncs.kScreenScale, "time", 0.5, "easeType", iTween.EaseType.easeOutBounce, "delay", 1.5f, "islocal", false, "oncomplete", "nanoHasDroppedCallback", "oncompletetarget", this.gameObject, "oncompleteparams", parameters));
    }

    /// <summary>
    /// Runs when the final drop tween completes. The bot is listed, parented to the grid, marked as
    /// dropped, and the bots below it in its column are darkened.
    /// </summary>
    void nanoHasDroppedCallback(ArrayList parameters)
    {
        GameObject newNanobot = (GameObject)parameters[0];
        gridNanos.Add(newNanobot);
        newNanobot.transform.parent = transform;

        GridCell cell = (GridCell)parameters[1];
        gridCells[cell.x][cell.y].nano = newNanobot;

        ((NNNanobot)newNanobot.GetComponent("NNNanobot")).setHasDropped();

        darkenNanosBelow(newNanobot);
    }

    /// <summary>
    /// The bot below the removed one had been darkened by it, so its colour is reset. Each cell
    /// from the removed row upward then takes the bot above it, which is animated down one cell
    /// height, and the top cell is cleared.
    /// </summary>
    public void removeBotFromGrid(GameObject nanoBot)
    {
        GridCell cellToRemove = getGridCellContainingNano(nanoBot);

        int col = cellToRemove.x;

        if(cellToRemove.y > 0)
        {
            GameObject cellBelow = gridCells[cellToRemove.x][cellToRemove.y-1].nano;
            cellBelow.GetComponent<NNNanobot>().setToDefaultColor();
        }

        for(int i = cellToRemove.y; i < kCellsY; i++)
        {
            if(i + 1 < kCellsY)
            {

                gridCells[col][i].nano = gridCells[col][i+1].nano;

                if(gridCells[col][i].nano != null)
                {
                    iTween.MoveBy(gridCells[col][i].nano, iTween.Hash("y", -kCellHeight * NNConvenienceFuncs.kScreenScale, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
                }
            }
            else
            {
                gridCells[col][i].nano = null;
            }
        }

        gridNanos.Remove(nanoBot);
    }

    /// <summary>
    /// When every cell is full this returns a default cell, which is column 0, row 0.
    /// </summary>
    private GridCell getNextCell()
    {
        int nextRow = calcNextRow();

        if(nextRow < kCellsY)
        {
            ArrayList openRowCells = getOpenCellsInRow(nextRow);
            return (GridCell)openRowCells[Random.Range(0, openRowCells.Count)];
        }

        return new GridCell();
    }

    /// <summary>
    /// Returns kCellsY when no row has an open cell.
    /// </summary>
    private int calcNextRow()
    {
        for(int r = 0; r < kCellsY; r++)
        {
            if(getOpenCellsInRow(r).Count > 0)
            {
                return r;
            }
        }

        return kCellsY; //OUT OF BOUNDS 
    }

    private ArrayList getOpenCellsInRow(int row)
    {
        ArrayList openInRow = new ArrayList();

        for(int col = 0; col < kCellsX; col++)
        {
            if(gridCells[col][row].nano == null)
            {
                openInRow.Add(gridCells[col][row]);
            }
        }

        return openInRow;
    }

    private int calcOpenCellsInColumn(int col)
    {
        int openCount = 0;
        for(int row = 0; row < kCellsY; row++)
        {
            if(gridCells[col][row].nano == null)
            {
                openCount++;
            }
        }

        return openCount;
    }

    /// <summary>
    /// Darkens every bot below this one in its column, so a bot covered from above looks
    /// unavailable.
    /// </summary>
    private void darkenNanosBelow(GameObject nano)
    {
        GridCell cellContainingNano = getGridCellContainingNano(nano);
        int col = cellContainingNano.x;

        for(int row = 0; row < cellContainingNano.y; row++)
        {
            GameObject nanoBelow = gridCells[col][row].nano;

            if(nanoBelow != null)
            {
                NNNanobot nb = nanoBelow.GetComponent<NNNanobot>();
                nb.setToDarkerColor();
            }
        }
    }

    /// <summary>
    /// Returns the occupied orthogonal neighbours in the order left, right, above, below. Positions
    /// off the grid stay as default cells with no nano, so they are skipped.
    /// </summary>
    public ArrayList getNeighborNanosTo(GameObject nano)
    {
        ArrayList nanos = new ArrayList();

        GridCell nanoCell = getGridCellContainingNano(nano);
        int nanoCellCol = nanoCell.x;
        int nanoCellRow = nanoCell.y;
        GridCell leftNanoCell = new GridCell();
        GridCell rightNanoCell = new GridCell();
        GridCell aboveNanoCell = new GridCell();
        GridCell belowNanoCell = new GridCell();

        if(nanoCellCol > 0)
        {
            leftNanoCell = gridCells[nanoCellCol-1][nanoCellRow];
        }
        if(nanoCellCol < kCellsX-1)
        {
            rightNanoCell = gridCells[nanoCellCol+1][nanoCellRow];
        }
        if(nanoCellRow > 0)
        {
            belowNanoCell = gridCells[nanoCellCol][nanoCellRow-1];
        }
        if(nanoCellRow < kCellsY-1)
        {
            aboveNanoCell = gridCells[nanoCellCol][nanoCellRow+1];
        }

        if(leftNanoCell.nano != null)
        {
            nanos.Add(leftNanoCell.nano);
        }
        if(rightNanoCell.nano != null)
        {
            nanos.Add(rightNanoCell.nano);
        }
        if(aboveNanoCell.nano != null)
        {
            nanos.Add(aboveNanoCell.nano);
        }
        if(belowNanoCell.nano != null)
        {
            nanos.Add(belowNanoCell.nano);
        }

        return nanos;
    }
}
