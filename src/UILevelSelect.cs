/*
 * A scrolling level select that reuses a fixed pool of rows instead of creating one per level.
 * Awake sizes the grid cells, adjusts row and item counts to the screen type, and creates
 * _HorizontalCount rows, kept both in a list and in a linked list ordered top to bottom. Start
 * sizes the content for every level and turns off the layout components so rows can be placed by
 * hand. After a short delay it jumps to the row of the first level without stars, and it hooks up
 * the scroll handler. While scrolling, a row pushed past the top moves to the bottom and is
 * renumbered, and the reverse happens at the bottom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevelSelect : BaseView
{
	public LinkedList<UILevelHorizontal> _ItemLinkedLists
	{
		get
		{
			return this._ItemLinkedList;
		}
		set
		{
			this._ItemLinkedList = value;
		}
	}

	private void Awake()
	{
		// Order matters: StartAttribute may override the cell size set here and the counts that
		// InitLevelItem uses.
		this.UpdateContentWidt();
		this.StartAttribute();
		this.InitLevelItem();
	}

	/// <summary>
	/// The checks run in sequence and later ones win; for example, a 1080×2160 screen ends with 7
	/// rows whatever its type set before.
	/// </summary>
	private void StartAttribute()
	{
		if (this.type == ResolutionType.Screen_Large_IphoneX && Screen.width != 1440)
		{
			this._HorizontalCount = 9;
			this._IntervalRowCount = 5;
		}
		if (this.type == ResolutionType.Screen_Large_Ipad)
		{
			this._ApplyItemCont = true;
			this._LevelItemCount = 7;
			this._HorizontalCount = 9;
		}
		if (this.type == ResolutionType.Screen_Large_IphoneX && Screen.width == 768)
		{
			this._ApplyItemCont = true;
			this._LevelItemCount = 6;
			this._UseAutoTnB = false;
			this._MaxTop = 10.5f;
			this._MinBottom = -2.5f;
			this._HorizontalCount = 7;
			this._IntervalRowCount = 3;
			this._ContentGroup.cellSize = new Vector2(1260f, this._HorizontalHeight);
		}
		if (this.type == ResolutionType.Screen_Small)
		{
			this._ApplyItemCont = true;
			this._LevelItemCount = 5;
		}
		if (Screen.width == 1080 && Screen.height == 2160)
		{
			this._HorizontalCount = 7;
		}
	}

	/// <summary>
	/// _ItemCount is set right after Instantiate, before the row's Start builds its items, so the
	/// override reaches them.
	/// </summary>
	private void InitLevelItem()
	{
		this._AllLevelItems = new List<UILevelItem>();
		for (int i = 0; i < this._HorizontalCount; i++)
		{
			UILevelHorizontal row = UnityEngine.Object.Instantiate<UILevelHorizontal>(this._Item, this._Content.transform);
			row._CurrentRow = i;
			row._MainPlan = this;
			if (this._ApplyItemCont)
			{
				row._ItemCount = this._LevelItemCount;
			}
			this._ItemLinkedList.AddLast(row);
			this._ItemList.Add(row);
		}
	}

	private void Start()
	{
		this.StartContentComponent();
		GameController._instance.mLogicScheduler.Schedule(delegate()
		{
			this.StartContentPos();
		}, 0.02f, string.Empty);
		this._ScrollView.onValueChanged.AddListener(this.ScrollValueChanged);
	}

	/// <summary>
	/// Finds the row to show by walking DataManager._levelItems until the first item with no stars;
	/// _CurrentRow goes up each time the index passes _LevelItemCount × _CurrentRow. Example with 5
	/// per row, starting at row 1: index 6 moves it to 2 and index 11 moves it to 3.
	/// </summary>
	private void StartContentPos()
	{
		this.SetAttribute();
		for (int i = 0; i < DataManager._levelItems.Count; i++)
		{
			if (DataManager._levelItems[i].starCount > 0)
			{
				if (i > this._LevelItemCount * this._CurrentRow)
				{
					this._CurrentRow++;
				}
			}
			if (DataManager._levelItems[i].starCount == 0)
			{
				break;
			}
		}
		// Rows are repositioned only when _CurrentRow is at least _IntervalRowCount. Pool row j
		// goes to row _CurrentRow - (_IntervalRowCount - 1) + j, at y = -(height × row + height /
		// 2). With _CurrentRow 5, interval 4 and height 265, pool row 0 lands on row 2 at y
		// -662.5.
		if (this._CurrentRow >= this._IntervalRowCount)
		{
			float rowPosY = 0f;
			for (int j = 0; j < this._ItemList.Count; j++)
			{
				int row = this._CurrentRow - (this._IntervalRowCount - 1) + j;
				rowPosY = this._HorizontalHeight * row + this._HorizontalHeight / 2f;
				this._ItemList[j]._CurrentRow = row;
				this._ItemList[j]._Rect.anchoredPosition = new Vector2(this._ItemList[j]._Rect.anchoredPosition.x, -rowPosY);
				this._ItemList[j].UpdateLevelItem(this._ItemList[j]._CurrentRow);
			}
			// Uses the last row's position: with 8 rows the last is row 9 at 2517.5, so the offset
			// is 2517.5 - 2120 + 132.5 = 530.
			float contentOffset = rowPosY - this._IntervalRowCount * 2 * this._HorizontalHeight + this._HorizontalHeight / 2f;
			this._Content.anchoredPosition = new Vector2(this._Content.anchoredPosition.x, this._Content.anchoredPosition.y + contentOffset);
		}
	}

	/// <summary>
	/// Runs after the start delay, so the bounds come from the rows' world positions at that time;
	/// the 768-wide case turns this off and keeps its own fixed values.
	/// </summary>
	private void SetAttribute()
	{
		if (this._UseAutoTnB)
		{
			this._MaxTop = this._ItemLinkedList.First.Value.transform.position.y + 1.4f;
			this._MinBottom = this._ItemLinkedList.Last.Value.transform.position.y - 0.01f;
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Moves at most one row each way per call. The top row is placed one row height below the
	/// bottom row and its row index grows by _HorizontalCount, so with 8 rows row 0 becomes row 8;
	/// the bottom case mirrors this.
	/// </summary>
	public void ScrollValueChanged(Vector2 value)
	{
		UILevelHorizontal firstRow = this._ItemLinkedList.First.Value;
		UILevelHorizontal lastRow = this._ItemLinkedList.Last.Value;
		if (this._ItemLinkedList.First.Value.transform.position.y >= this._MaxTop)
		{
			firstRow._Rect.anchoredPosition = new Vector2(firstRow._Rect.anchoredPosition.x, lastRow._Rect.anchoredPosition.y - this._HorizontalHeight);
			firstRow._CurrentRow += this._HorizontalCount;
			firstRow.UpdateLevelItem(firstRow._CurrentRow);
			this._ItemLinkedList.RemoveFirst();
			this._ItemLinkedList.AddLast(firstRow);
		}
		if (this._ItemLinkedList.Last.Value.transform.position.y <= this._MinBottom)
		{
			lastRow._Rect.anchoredPosition = new Vector2(lastRow._Rect.anchoredPosition.x, firstRow._Rect.anchoredPosition.y + this._HorizontalHeight);
			lastRow._CurrentRow -= this._HorizontalCount;
			lastRow.UpdateLevelItem(lastRow._CurrentRow);
			this._ItemLinkedList.RemoveLast();
			this._ItemLinkedList.AddFirst(lastRow);
		}
	}

	/// <summary>
	/// Example: 100 levels at 5 per row give 20 rows and a height of 20 × 265 = 5300, so the
	/// content starts at y -2650. The grid group is disabled only after a 0.01 s delay, unlike the
	/// size fitter.
	/// </summary>
	public void StartContentComponent()
	{
		this._ContentSizeFitter.enabled = false;
		GameController._instance.mLogicScheduler.Schedule(delegate()
		{
			this._ContentGroup.enabled = false;
		}, 0.01f, string.Empty);
		this._TotaRow = Mathf.CeilToInt((float)GameController._instance.mapRoot.levelBuilder.levelCount.Length / this._LevelItemCount);
		this._TotaHeight = this._TotaRow * this._HorizontalHeight;
		this._Content.sizeDelta = new Vector2(this._Content.sizeDelta.x, this._TotaHeight);
		this._Content.anchoredPosition = new Vector2(0f, -(this._TotaHeight / 2f));
	}

	public void UpdateContentWidt()
	{
		// iPad screens use the full screen width for each row cell; other types use a fixed 1080.
		this._ContentGroup.cellSize = new Vector2((this.type != ResolutionType.Screen_Large_Ipad) ? 1080 : Screen.width, this._HorizontalHeight);
	}

	[ContextMenu("test")]
	public void testPos()
	{
	}

	[Header("Necessary Components")]
	public UnityEngine.UI.ScrollRect _ScrollView;

	public Scrollbar _ScrollBar;

	public RectTransform _Content;

	public GridLayoutGroup _ContentGroup;

	public ContentSizeFitter _ContentSizeFitter;

	/// <summary>
	/// Filled by every row's InitLevelItem in creation order; the rows read it for their lock
	/// passes.
	/// </summary>
	public List<UILevelItem> _AllLevelItems;

	public bool _ApplyItemCont;

	[Header("Prafab")]
	public UILevelHorizontal _Item;

	private int _TotaRow;

	private float _TotaHeight;

	[Header("Attribute Setting")]
	public float _HorizontalHeight = 265f;

	public int _HorizontalCount = 8;

	public int _LevelItemCount = 5;

	/// <summary>
	/// World-space y bounds that trigger recycling; SetAttribute replaces them when _UseAutoTnB is
	/// set.
	/// </summary>
	private float _MaxTop = 11f;

	private float _MinBottom = -2.8f;

	private bool _UseAutoTnB = true;

	/// <summary>
	/// Starts at 1 and is raised by StartContentPos to the row to jump to.
	/// </summary>
	private int _CurrentRow = 1;

	/// <summary>
	/// The pool position, counting from 1, where the jump places _CurrentRow, and the lowest
	/// _CurrentRow that triggers the jump.
	/// </summary>
	private int _IntervalRowCount = 4;

	private LinkedList<UILevelHorizontal> _ItemLinkedList = new LinkedList<UILevelHorizontal>();

	private List<UILevelHorizontal> _ItemList = new List<UILevelHorizontal>();

	private ResolutionType type = DeviceUtil.ScreenType();
}
