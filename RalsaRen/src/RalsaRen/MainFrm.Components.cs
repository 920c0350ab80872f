/*
 * Handles the main window's interaction: switching between the search, advanced search and results
 * tabs, dragging the borderless form by its header, context menus for the query tree (tgvSearch)
 * and the vehicle grid (dataGridView1), tray icon blinking, tooltips and layout. Right-clicking
 * the query tree resolves the node into either _clickedQueryGroup or _clickedQuery and sets the
 * other to null, and the cmsQuery item handlers then act on whichever is set. Hiding vehicles
 * follows one sequence: DataUtil persists it, the Hidden column of matching rows in the "Cars"
 * table of ds is set, HideVehicles syncs row visibility, and the query's vehicle count is updated.
 * Deleting queries stops them and removes their vehicles on the UI thread before handing both ID
 * lists to a background thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Timers;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Collections.Generic;
using System.Web.UI;
using System.Xml.Serialization;
using System.Windows.Forms;
using RalsaRen.Common;
using RalsaRen.CustomObjects;
using GrayIris.Utilities.UI.Controls;
using AdvancedDataGridView;

namespace RalsaRen
{
	public partial class MainFrm : Form, IForm
	{
		#region FormLoad

		/// <summary>
		/// Switches to the advanced search tab directly only once it has been filled; otherwise
		/// defers to btnAdvanced_Click. The three Selected flags mirror the shown tab, so exactly
		/// one of them is true.
		/// </summary>
		private void pbAdvSearch_Click(object sender, EventArgs e)
		{
			if (_advancedTabFilled)
			{
				tcMain.SelectedTab = tpAdvSearch;
				pbSearch.Selected = false;
				pbAdvSearch.Selected = true;
				pbResults.Selected = false;
			}
			else
			{
				btnAdvanced_Click(lnkAdvSearch, EventArgs.Empty);
			}
		}

		private void pbResults_Click(object sender, EventArgs e)
		{
			// The results tab is refused while the query tree has no rows; a localized message is
			// shown instead.
			if (tgvSearch.Rows.Count == 0)
			{
				MessageBox.Show(CultureUtil.GetResourceString("MakeSelectionFirst"));

				return;
			}
			tcMain.SelectedTab = tpResults;
			pbSearch.Selected = false;
			pbAdvSearch.Selected = false;
			pbResults.Selected = true;
		}

		#endregion


		#region FormComponents

		#region Move Form

		/// <summary>
		/// StartPoint keeps the press position in the header's own coordinates, so that point stays
		/// under the cursor while dragging.
		/// </summary>
		private void pbHeader_MouseDown(object sender, MouseEventArgs e)
		{
			Drag = true;
			StartPoint = new Point(e.X, e.Y);
		}

		private void pbHeader_MouseMove(object sender, MouseEventArgs e)
		{
			if (Drag == true)
			{
				Point Local = new Point(e.X, e.Y);
				Point Abs = this.PointToScreen(Local);
				// The new location is the cursor's screen position minus the press offset: pressed
				// at (50, 10), a move that maps to screen (450, 310) puts the form at (400, 300).
				Point Cur = new Point(Abs.X - StartPoint.X, Abs.Y - StartPoint.Y);
				this.Location = Cur;
			}
		}

		private void pbHeader_MouseUp(object sender, MouseEventArgs e)
		{
			Drag = false;
		}

		#endregion

		#region dataGridView1

		/// <summary>
		/// A row index of -1 is the header row; the link opens only for data rows whose DetailLink
		/// cell is non-null and non-empty.
		/// </summary>
		private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (dataGridView1["DetailLink", e.RowIndex].Value != null)
				{
					if (!dataGridView1["DetailLink", e.RowIndex].Value.ToString().Equals(string.Empty))
					{
						OpenDetailLink(dataGridView1["DetailLink", e.RowIndex].Value.ToString());
					}
				}
			}
		}

		#endregion

		#region pbOptions

		private void pbOptions_Click(object sender, EventArgs e)
		{
			OptionsFrm frmOptions = new OptionsFrm();
			frmOptions.ShowDialog();
		}

		#endregion

		#endregion


		#region cmsQuery

		/// <summary>
		/// Asks for confirmation, then for every group ID stops each non-stopped query of the group
		/// and removes its vehicles, then does the same for each single query ID.
		/// </summary>
		private void DeleteFromQueryList(List<int> queryGroupIDList, List<int> queryIDList)
		{
			if (MessageBox.Show(CultureUtil.GetResourceString("DeleteAlert"), CultureUtil.GetResourceString("Confirm"),
				MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}

			QueryGroup queryGroup;
			foreach (int queryGroupID in queryGroupIDList)
			{
				queryGroup = GetQueryGroup(queryGroupID.ToString());
				foreach (Query query in queryGroup.QueryList)
				{
					if (query.State != QueryState.Stopped)
					{
						query.Stop();
					}
					DeleteVehiclesFromList(query.QueryID);
				}
			}
			Query q;
			foreach (int queryID in queryIDList)
			{
				q = GetQuery(queryID.ToString());
				if (q.State != QueryState.Stopped)
				{
					q.Stop();
				}
				DeleteVehiclesFromList(queryID);
			}
			wbDescription.DocumentText = "";
			CheckQueryGroupsForDelete(queryGroupIDList);
			// The thread argument is an object array with the query ID list first and the group ID
			// list second, so DeleteFromDBAndHDD must unpack it in that order.
			Thread td = new Thread(DeleteFromDBAndHDD);
			td.Start(new object[] { queryIDList, queryGroupIDList });
		}

		/// <summary>
		/// In the query tree, nodes with children are groups and leaves are queries; cell 0 holds
		/// the ID, and a leaf's parent row holds its group ID.
		/// </summary>
		private void tgvSearch_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (e.RowIndex >= 0)
				{
					cmsQuery_miPriority_miVeryHigh.Checked = false;
					cmsQuery_miPriority_miHigh.Checked = false;
					cmsQuery_miPriority_miMedium.Checked = false;
					cmsQuery_miPriority_miLow.Checked = false;
					// The node is kept in _clickedNode because the Delete item passes it on to
					// DeleteQueryFromList.
					_clickedNode = tgvSearch.GetNodeForRow(e.RowIndex);

					if (_clickedNode.HasChildren)
					{
						_clickedQueryGroup = GetQueryGroup(_clickedNode.Cells[0].Value.ToString());
						_clickedQuery = null;

						// One query that is not stopped is enough to offer Stop for the whole
						// group; Start is offered otherwise.
						cmsQuery_miStart.Enabled = true;
						cmsQuery_miStop.Enabled = false;
						for (int i = 0; i < _clickedQueryGroup.QueryList.Count; i++)
						{
							if (_clickedQueryGroup.QueryList[i].State != QueryState.Stopped)
							{
								cmsQuery_miStart.Enabled = false;
								cmsQuery_miStop.Enabled = true;
								break;
							}
						}

						// The four priority items act like radio buttons: all were cleared above
						// and only the one matching the group's priority is checked.
						switch (_clickedQueryGroup.Priority)
						{
							case QueryPriority.VeryHigh:
								cmsQuery_miPriority_miVeryHigh.Checked = true;
								break;
							case QueryPriority.High:
								cmsQuery_miPriority_miHigh.Checked = true;
								break;
							case QueryPriority.Medium:
								cmsQuery_miPriority_miMedium.Checked = true;
								break;
							case QueryPriority.Low:
								cmsQuery_miPriority_miLow.Checked = true;
								break;
						}
					}
					else
					{
						// A query is looked up by the pair of its parent group ID and its own ID.
						_clickedQuery = GetQuery(_clickedNode.Parent.Cells[0].Value.ToString(),
							_clickedNode.Cells[0].Value.ToString());
						_clickedQueryGroup = null;

						cmsQuery_miPriority_miVeryHigh.Checked = false;
						cmsQuery_miPriority_miHigh.Checked = false;
						cmsQuery_miPriority_miMedium.Checked = false;
						cmsQuery_miPriority_miLow.Checked = false;
						switch (_clickedQuery.Priority)
						{
							case QueryPriority.VeryHigh:
								cmsQuery_miPriority_miVeryHigh.Checked = true;
								break;
							case QueryPriority.High:
								cmsQuery_miPriority_miHigh.Checked = true;
								break;
							case QueryPriority.Medium:
								cmsQuery_miPriority_miMedium.Checked = true;
								break;
							case QueryPriority.Low:
								cmsQuery_miPriority_miLow.Checked = true;
								break;
						}

						// Start is enabled only for a stopped query and Stop is its opposite, so
						// exactly one of the two is enabled.
						cmsQuery_miStart.Enabled = _clickedQuery.State == QueryState.Stopped ? true : false;
						cmsQuery_miStop.Enabled = !cmsQuery_miStart.Enabled;
					}

					cmsQuery.Show(Cursor.Position.X, Cursor.Position.Y);
				}
			}
		}

		/// <summary>
		/// Writes the priority straight to storage through DataUtil; no in-memory Query object is
		/// touched here.
		/// </summary>
		public void UpdateQueryPriority(int queryID, QueryPriority priority)
		{
			DataUtil.UpdateQueryPriority(queryID, priority);
		}

		public void UpdateQueryGroupPriority(int queryGroupID, QueryPriority priority)
		{
			DataUtil.UpdateQueryGroupPriority(queryGroupID, priority);
		}

		/// <summary>
		/// Priority handlers rely on tgvSearch_CellMouseClick having set either the group or the
		/// query, and change the in-memory object's Priority.
		/// </summary>
		private void cmsQuery_miPriority_miVeryHigh_Click(object sender, EventArgs e)
		{
			if (_clickedQueryGroup != null)
			{
				_clickedQueryGroup.Priority = QueryPriority.VeryHigh;
			}
			else
			{
				_clickedQuery.Priority = QueryPriority.VeryHigh;
			}
			cmsQuery.Close();
		}

		private void cmsQuery_miPriority_miHigh_Click(object sender, EventArgs e)
		{
			if (_clickedQueryGroup != null)
			{
				_clickedQueryGroup.Priority = QueryPriority.High;
			}
			else
			{
				_clickedQuery.Priority = QueryPriority.High;
			}
			cmsQuery.Close();
		}

		private void cmsQuery_miPriority_miMedium_Click(object sender, EventArgs e)
		{
			if (_clickedQueryGroup != null)
			{
				_clickedQueryGroup.Priority = QueryPriority.Medium;
			}
			else
			{
				_clickedQuery.Priority = QueryPriority.Medium;
			}
			cmsQuery.Close();
		}

		private void cmsQuery_miPriority_miLow_Click(object sender, EventArgs e)
		{
			if (_clickedQueryGroup != null)
			{
				_clickedQueryGroup.Priority = QueryPriority.Low;
			}
			else
			{
				_clickedQuery.Priority = QueryPriority.Low;
			}
			cmsQuery.Close();
		}

		private void cmsQuery_miStart_Click(object sender, EventArgs e)
		{
			// For a group, Start is called on every query in it, whatever its current state.
			if (_clickedQueryGroup != null)
			{
				for (int i = 0; i < _clickedQueryGroup.QueryList.Count; i++)
				{
					_clickedQueryGroup.QueryList[i].Start();
				}
			}
			else if (_clickedQuery != null)
			{
				_clickedQuery.Start();
			}
		}

		private void cmsQuery_miStop_Click(object sender, EventArgs e)
		{
			if (_clickedQueryGroup != null)
			{
				for (int i = 0; i < _clickedQueryGroup.QueryList.Count; i++)
				{
					_clickedQueryGroup.QueryList[i].Stop();
				}
			}
			else if (_clickedQuery != null)
			{
				_clickedQuery.Stop();
			}
		}

		/// <summary>
		/// Scans only top-level nodes, parsing cell 0 as an int; a group with ID 7 matches the row
		/// whose first cell reads "7". Returns null when no node matches.
		/// </summary>
		private TreeGridNode GetNodeByQueryGroupID(int queryGroupID)
		{
			foreach (TreeGridNode tgn in tgvSearch.Nodes)
			{
				if (int.Parse(tgn.Cells[0].Value.ToString()) == queryGroupID)
				{
					return tgn;
				}
			}

			return null;
		}

		/// <summary>
		/// Clearing hides a query's vehicles but keeps the query itself, unlike the Delete item.
		/// </summary>
		private void cmsQuery_miClear_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(CultureUtil.GetResourceString("DeleteAlert"), CultureUtil.GetResourceString("Confirm"),
				MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}
			
			if (_clickedQueryGroup != null)
			{
				for (int i = 0; i < _clickedQueryGroup.QueryList.Count; i++)
				{
					DataUtil.HideVehiclesByQueryID(_clickedQueryGroup.QueryList[i].QueryID);
					// DataTable.Select with a filter such as "QueryID = 12" finds the in-memory
					// rows to flag, so the grid matches what DataUtil stored.
					foreach (DataRow dr in ds.Tables["Cars"].Select(string.Format(
						"QueryID = {0}", _clickedQueryGroup.QueryList[i].QueryID)))
					{
						dr["Hidden"] = true;
					}
					// For a group this runs once per query, resyncing visibility and the count
					// after each query's vehicles are flagged.
					HideVehicles();
					UpdateQueryNumberOfVehicles(_clickedQueryGroup.QueryList[i].QueryID, false);
				}
			}
			else if (_clickedQuery != null)
			{
				DataUtil.HideVehiclesByQueryID(_clickedQuery.QueryID);
				foreach (DataRow dr in ds.Tables["Cars"].Select(string.Format(
					"QueryID = {0}", _clickedQuery.QueryID)))
				{
					dr["Hidden"] = true;
				}
				HideVehicles();
				UpdateQueryNumberOfVehicles(_clickedQuery.QueryID, false);
			}
		}

		private void cmsQuery_miDelete_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(CultureUtil.GetResourceString("DeleteAlert"), CultureUtil.GetResourceString("Confirm"),
				MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}

			// The group, query and node captured at right-click are passed on as they stand.
			DeleteQueryFromList(_clickedQueryGroup, _clickedQuery,_clickedNode);
		}

		private void cmsQuery_miRefine_Click(object sender, EventArgs e)
		{
			if (_clickedQueryGroup != null)
			{
				// A group without a QueryString is refined from its queries; one with a
				// QueryString reruns AllSitesSearch and records the group ID for editing.
				if (string.IsNullOrEmpty(_clickedQueryGroup.QueryString))
				{
					RefineSearch(_clickedQueryGroup.QueryList.ToArray());
				}
				else
				{
					AllSitesSearch(true, _clickedQueryGroup.QueryString, _clickedQueryGroup.Sites);
					_editQueryGroupID = _clickedQueryGroup.QueryGroupID;
					return;
				}
			}
			else if (_clickedQuery != null)
			{
				RefineSearch(new Query[] { _clickedQuery });
				// For a single query the ID is recorded after RefineSearch; the group path through
				// RefineSearch records no edit ID.
				_editQueryID = _clickedQuery.QueryID;
			}
		}

		#endregion

		#region dataGridView1

		private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (e.RowIndex >= 0)
				{
					cmsList.Show(Cursor.Position.X, Cursor.Position.Y);
					// cmsList's handlers read _clickedGridRow, which is set right after the menu
					// is shown.
					_clickedGridRow = dataGridView1.Rows[e.RowIndex];
				}
			}
		}

		private void cmsList_tsmOpenInBrowser_Click(object sender, EventArgs e)
		{
			OpenDetailLink(_clickedGridRow.Cells["DetailLink"].Value.ToString());
		}

		/// <summary>
		/// Only absolute http and https URIs are passed to Process.Start, which opens them with the
		/// shell's default handler; a relative string such as "item/12" fails TryCreate and nothing
		/// happens.
		/// </summary>
		private static void OpenDetailLink(string link)
		{
			Uri uri;
			if (Uri.TryCreate(link, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				Process.Start(uri.AbsoluteUri);
			}
		}

		/// <summary>
		/// Makes every grid row's Visible match its Hidden cell, so it has to run after any change
		/// to that column.
		/// </summary>
		private void HideVehicles()
		{
			CurrencyManager cm;

			// The DataGridView refuses to hide the row at the currency manager's current position,
			// so that position first moves to a row that stays visible, where there is one, and
			// binding is suspended while visibility changes and resumed afterwards.
			cm = (CurrencyManager) this.BindingContext[dataGridView1.DataSource];
			// If every row is hidden, no visible row is found and the position stays where it was.
			if (cm.Position >= 0 && (bool)dataGridView1.Rows[cm.Position].Cells["Hidden"].Value)
			{
				foreach (DataGridViewRow dgvr in dataGridView1.Rows)
				{
					if (!(bool)dgvr.Cells["Hidden"].Value)
					{
						cm.Position = dgvr.Index;
						break;
					}
				}
			}
			// Temporarily turn off binding
			cm.SuspendBinding();

			foreach (DataGridViewRow dgvr in dataGridView1.Rows)
			{
				if ((bool)dgvr.Cells["Hidden"].Value == true)
				{
					dgvr.Visible = false;
				}
				else
				{
					dgvr.Visible = true;
				}
			}

			// Restore binding operation.
			cm.ResumeBinding();
		}

		/// <summary>
		/// Acts on all selected rows, not only the right-clicked one.
		/// </summary>
		private void cmsList_tsmDelete_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(CultureUtil.GetResourceString("DeleteAlert"), CultureUtil.GetResourceString("Confirm"),
				MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}

			int carID;
			DataRow[] drResult;
			foreach (DataGridViewRow dgvr in dataGridView1.SelectedRows)
			{
				carID = int.Parse(dgvr.Cells["CarID"].Value.ToString());
				DataUtil.HideVehicleByVehicleID(carID);
				// Only the first matching row is flagged, and visibility and the query count are
				// refreshed once per selected row.
				drResult = ds.Tables["Cars"].Select(string.Format("CarID = '{0}'", carID));
				if (drResult.Length > 0)
				{
					drResult[0]["Hidden"] = true;
					HideVehicles();
					UpdateQueryNumberOfVehicles(int.Parse(drResult[0]["QueryID"].ToString()), false);
				}
			}
		}

		/// <summary>
		/// Any detail thread still running is aborted before a new ProcessDetail thread starts.
		/// </summary>
		private void cmsList_tsmPrint_Click(object sender, EventArgs e)
		{
			if (detailThread != null)
			{
				detailThread.Abort();
			}
			detailThread = null;
			detailThread = new Thread(ProcessDetail);
			// The argument array holds the row index, true and the row's DetailLink, in that
			// order.
			detailThread.Start(new object[] { _clickedGridRow.Index, true, dataGridView1["DetailLink", _clickedGridRow.Index].Value.ToString() });
		}

		#endregion


		#region NotifyIcon and other events

		private void tmNotify_Tick(object sender, EventArgs e)
		{
			// Each tick flips the flag, so the tray icon alternates between the alert and normal
			// images.
			_notifyAlert = !_notifyAlert;
			SetNotifyAlert(_notifyAlert);
		}

		private void SetNotifyAlert(bool notifyAlert)
		{
			// The icon that is replaced is released once the new one is shown.
			System.Drawing.Icon oldIcon = niMain.Icon;
			if (notifyAlert)
			{
				niMain.Icon = new System.Drawing.Icon(PathUtil.GetRealPath("Images\\icons\\tray_alert.ico"));
			}
			else
			{
				niMain.Icon = new System.Drawing.Icon(PathUtil.GetRealPath("Images\\icons\\tray.ico"));
			}
			if (oldIcon != null)
				oldIcon.Dispose();
		}

		private void MainFrm_Activated(object sender, EventArgs e)
		{
			// Activating the window while minimized stops the blinking and restores the normal
			// tray icon.
			if (WindowState == FormWindowState.Minimized)
			{
				if (tmNotify.Enabled)
				{
					tmNotify.Stop();
					tmNotify.Enabled = false;
					SetNotifyAlert(false);
				}
			}
		}

		/// <summary>
		/// Sets the query tree's tooltip for the column under the cursor; for the State column it
		/// reads the live state of the group or query.
		/// </summary>
		private void tgvSearch_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (AppSettings.ShowHints)
			{
				if (e.RowIndex > -1)
				{
					if (e.ColumnIndex == tgvSearch.Columns["Settings"].Index)
					{
						ttMain.SetToolTip(tgvSearch, CultureUtil.GetResourceString("Edit"));
						return;
					}
					else if (e.ColumnIndex == tgvSearch.Columns["State"].Index)
					{
						TreeGridNode tgn = tgvSearch.GetNodeForRow(e.RowIndex);
						QueryState queryState;
						if (tgn.HasChildren)
						{
							queryState = GetQueryGroup(tgn.Cells[0].Value.ToString()).State;
						}
						else
						{
							queryState = GetQuery(tgn.Parent.Cells[0].Value.ToString(), tgn.Cells[0].Value.ToString()).State;
						}
						// Only the Running, Working and Stopped states set a tooltip here; any
						// other value leaves the previous one.
						switch (queryState)
						{
							case QueryState.Running:
								ttMain.SetToolTip(tgvSearch, string.Format("{0}: {1}", CultureUtil.GetResourceString("State"),
									CultureUtil.GetResourceString("Running")));
								return;
							case QueryState.Working:
								ttMain.SetToolTip(tgvSearch, string.Format("{0}: {1}", CultureUtil.GetResourceString("State"), 
									CultureUtil.GetResourceString("Working")));
								return;
							case QueryState.Stopped:
								ttMain.SetToolTip(tgvSearch, string.Format("{0}: {1}", CultureUtil.GetResourceString("State"), 
									CultureUtil.GetResourceString("Stopped")));
								return;
						}
					}
					else if (e.ColumnIndex == tgvSearch.Columns["Start"].Index)
					{
						ttMain.SetToolTip(tgvSearch, CultureUtil.GetResourceString("Start"));
						return;
					}
					else if (e.ColumnIndex == tgvSearch.Columns["Stop"].Index)
					{
						ttMain.SetToolTip(tgvSearch, CultureUtil.GetResourceString("Stop"));
						return;
					}
					else if (e.ColumnIndex == tgvSearch.Columns["Delete"].Index)
					{
						ttMain.SetToolTip(tgvSearch, CultureUtil.GetResourceString("Delete"));
						return;
					}
					else
					{
						ttMain.SetToolTip(tgvSearch, string.Empty);
					}
				}
				else
				{
					ttMain.SetToolTip(tgvSearch, string.Empty);
				}
			}
		}

		private void lblGoToJaltaria_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.vendor.example");
		}

		#endregion


		#region MainFrm

		/// <summary>
		/// Answering No cancels the close; otherwise the setting may hide all stored vehicles, and
		/// KillMH.exe from the application path is started if it exists.
		/// </summary>
		private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (MessageBox.Show(
				CultureUtil.GetResourceString("CloseAlert"),
				CultureUtil.GetResourceString("Confirm"), MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.No)
			{
				e.Cancel = true;
				return;
			}

			e.Cancel = false;

			if (AppSettings.DeleteCarsWhenApplicationStarts)
			{
				// hide vehicles
				DataUtil.HideVehicles();
			}

			if (File.Exists(PathUtil.GetRealPath("KillMH.exe")))
			{
				Process.Start(PathUtil.GetRealPath("KillMH.exe"));
			}
		}

		/// <summary>
		/// Handling the event keeps the grid from showing its default error dialog for data errors.
		/// </summary>
		private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.Cancel = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion


		#region tcMain

		private void cbCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any category change reruns the all-sites search with true.
			AllSitesSearch(true);
		}

		#endregion


		#region ResizeForm

		/// <summary>
		/// Sets the size, centres the form on the primary screen's working area, then lays out the
		/// drawn chrome: a width of 1000 on a 1600-wide area gives Left 300.
		/// </summary>
		private void ResizeForm(int width, int height)
		{
			Width = width;
			Height = height;
			Left = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
			Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;

			pbHeaderRight.Left = Width - pbHeaderRight.Width - 1;
			pbHeaderCenter.Width = Width - pbHeaderLeft.Width - pbHeaderRight.Width - 2;
			// Title buttons are placed right to left, each 4 pixels further in than the one before
			// it.
			pbClose.Left = Width - pbClose.Width - 4;
			pbResize.Left = Width - pbClose.Width - pbResize.Width - 8;
			pbMinimize.Left = Width - pbClose.Width - pbResize.Width - pbMinimize.Width - 12;
			pbMinimizeTray.Left = Width - pbClose.Width - pbResize.Width - pbMinimize.Width - pbMinimizeTray.Width - 16;
			pbOptions.Left = Width - pbOptions.Width - 7;

			pbFooterRight.Top = pbFooterLeft.Top = Height - pbFooterRight.Height - 1;
			pbFooterRight.Left = Width - pbFooterRight.Width - 1;
			pbFooterLeft.Width = Width - pbFooterRight.Width - 2;

			tcMain.Width = Width - 2;
			tcMain.Height = Height - pbFooterLeft.Height - pbHeaderLeft.Height + 24;

			panel2.Width = Width - 16;

			splitContainer2.Width = Width - 16;
			splitContainer2.Height = tcMain.Height - panel2.Height - 43;

			// When the search table holds an ASGroupBox, that box's width is used for centring
			// instead of the table's width.
			if (tlpSearch.Controls.Count > 0 && tlpSearch.Controls[0] is ASGroupBox)
			{
				tlpSearch.Left = (tcMain.Width - tlpSearch.Controls[0].Width) / 2;
			}
			else
			{
				tlpSearch.Left = (tcMain.Width - tlpSearch.Width) / 2;
			}
			pnlButtons.Left = (tcMain.Width - pnlButtons.Width) / 2;

			tcAdvSearch.Width = tcMain.Width - 13;
			tcAdvSearch.Height = tcMain.Height - 67;

			pbSearchAdv.Top = tcAdvSearch.Height + 7;
		}

		#endregion


		#region tgvSearch

		private void dataGridView1_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (AppSettings.ShowHints)
			{
				if (e.RowIndex > -1)
				{
					// Hovering the Color column shows the text of the same row's ToolTip column;
					// any other column clears the tooltip.
					if (e.ColumnIndex == dataGridView1.Columns["Color"].Index)
					{
						ttMain.SetToolTip(dataGridView1, dataGridView1["ToolTip", e.RowIndex].Value.ToString());
						return;
					}
					else
					{
						ttMain.SetToolTip(dataGridView1, string.Empty);
					}
				}
			}
		}

		#endregion
	}
}
