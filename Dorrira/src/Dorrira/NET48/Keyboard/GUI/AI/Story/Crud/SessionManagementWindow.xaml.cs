/*
 * Offers the same browse-and-edit window for chat sessions, working on the Chats set. The shared
 * field model holds the session on screen. Navigation buttons move through sessions by
 * CreatedTime, and SetModel and GetModel copy between the record and the text boxes. Save, Create
 * and Delete each commit through the shared context right away and report the result or the
 * exception message in the status box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.EntityFrameworkCore;
using Dorrira.AI.EF.Models;
using Dorrira.AI.Writer;
using XZen.Core.Data;
using System.Linq;
using ZaldaRo.Dorrira;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud;

public partial class SessionManagementWindow : Window
{
    public SessionManagementWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Obtained from Setup in Window_Loaded and btnReload_Click; Window_Unloaded closes it.
    /// </summary>
    private BookWriterManager publisher;
    /// <summary>
    /// Null means no stored session is being edited, which keeps Save disabled through CheckModel.
    /// </summary>
    private ChatModel model = null;

    public void CheckModel()
    {
        if (model == null)
            btnSave.IsEnabled = false;
        else
            btnSave.IsEnabled = true;
    }
    public void WriteLine(string text)
    {
        txtStatus.Text = text;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        publisher = Setup.Instance.GetPublisher();
        model = publisher.Db.Chats.FirstOrDefault(x => true);
        SetModel(model);
        CheckModel();
    }

    public void SetModel(ChatModel model)
    {
        // A null session only refreshes the Save button, so the text boxes still show the previous
        // session.
        if (model == null)
        {
            CheckModel();
            return;
        }
        // ID and CreatedTime are only displayed; GetModel does not write them back.
        txtItemID.Text = model.ID.ToString();
        txtItemName.Text = model.Name;
        txtItemItemID.Text = model.ItemID.ToString();
        txtItemModel.Text = model.Model;
        txtItemTag.Text = model.Tag;
        txtItemUser.Text = model.User;
        txtItemCreatedTime.Text = model.CreatedTime.ToString();
        CheckModel();
    }
    public ChatModel GetModel(bool create = false)
    {
        // With create false, the tracked session is changed in place and model must already be
        // set; with create true, model is replaced first.
        if (create)
        {
            model = new();
        }
        model.Name = txtItemName.Text;

        model.Model = txtItemModel.Text;

        model.User = txtItemUser.Text;
        model.Tag = txtItemTag.Text;
        // ItemID is the only numeric field read back here; Name, Model, User and Tag are copied as
        // text.
        model.ItemID = txtItemItemID.Text.ToLong();
        model.UpdatedTime = DateTime.Now;
        return model;
    }

    private void btnNext_Click(object sender, RoutedEventArgs e)
    {
        if (model == null) return;
        // Finds the session created right after the current one, for example 09:30 when 09:15 is
        // shown and sessions exist at 09:00, 09:15 and 09:30.
        var next = publisher.Db.Chats.Where(x => x.CreatedTime > model.CreatedTime).OrderBy(x => x.CreatedTime).FirstOrDefault();
        if (next == null) return;
        model = next;
        SetModel(model);
    }

    private void btnPrevious_Click(object sender, RoutedEventArgs e)
    {
        if (model == null) return;
        // Ascending order with the last element gives the closest earlier session, 09:00 in that
        // example.
        var next = publisher.Db.Chats.Where(x => x.CreatedTime < model.CreatedTime).OrderBy(x => x.CreatedTime).LastOrDefault();
        if (next == null) return;
        model = next;

        SetModel(model);
    }

    private void btnFirst_Click(object sender, RoutedEventArgs e)
    {
        // Unordered, so the first session is whatever the database returns first.
        var next = publisher.Db.Chats.FirstOrDefault(x => true);
        if (next == null) return;
        model = next;
        SetModel(model);
    }
    private void btnLast_Click(object sender, RoutedEventArgs e)
    {
        var next = publisher.Db.Chats.OrderBy(x => x.CreatedTime).LastOrDefault();
        if (next == null) return;
        model = next;
        SetModel(model);
    }

    private void btnFresh_Click(object sender, RoutedEventArgs e)
    {
        // The blank session is displayed but not kept in model, so only Create can store it.
        model = null;
        var next = new ChatModel();
        SetModel(next);
        CheckModel();
    }
    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var next = this.GetModel();
            // Marking the entry Modified makes SaveChanges update all mapped columns of the
            // session.
            publisher.Db.Entry(model).State = EntityState.Modified;
            publisher.Db.SaveChanges();
            WriteLine("Model Updated.");
            model = next;
            CheckModel();
        }
        catch (Exception ex)
        {
            WriteLine(ex.Message);
        }
    }
    private void btnCreate_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // GetModel(true) sets model to the new session before it is added to the context.
            ChatModel next = GetModel(true);
            publisher.Db.Chats.Add(next);
            publisher.Db.SaveChanges();
            WriteLine("Model Created.");
            model = next;
            CheckModel();
        }
        catch (Exception ex)
        {
            WriteLine(ex.Message);
        }
    }
    private void btnDelete_Click(object sender, RoutedEventArgs e)
    {
        if (model == null) return;
        try
        {
            publisher.Db.Chats.Remove(model);
            publisher.Db.SaveChanges();
            WriteLine("Model Removed.");
            // Uses the deleted session's in-memory CreatedTime to move to the next one; when it
            // was the latest, model becomes null and Save is disabled.
            var next = publisher.Db.Chats.Where(x => x.CreatedTime > model.CreatedTime).OrderBy(x => x.CreatedTime).FirstOrDefault();
            model = next;
            SetModel(model);
        }
        catch (Exception ex)
        {
            WriteLine(ex.Message);
        }
    }
    private void btnReload_Click(object sender, RoutedEventArgs e)
    {
        publisher = Setup.Instance.GetPublisher();
        model = publisher.Db.Chats.FirstOrDefault(x => true);
        SetModel(model);
        CheckModel();
    }
    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {
        // Releases the publisher obtained on load or on the latest reload.
        publisher.Close();
    }
}
