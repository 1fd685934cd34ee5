/*
 * Checks how SearchMails filters a list of messages. It covers each criterion chosen by radio
 * button, the prompt shown when no criterion is chosen, and the icon picked from the read and
 * attachment flags. The Search helper checks one radio button, fills in that criterion's input,
 * and runs SearchMail by name. It then requires searchResultList and the visible list, with the
 * subject in sub-item 3, to give the same subjects in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using VelraVik;
using Xunit;

public class SearchMailsTests
{
    private static string[] Search(SearchMails search, string option, Action<SearchMails> setInput)
    {
        Ui.Get<RadioButton>(search, option).Checked = true;
        setInput(search);
        Ui.Call(search, "SearchMail");
        List<MapiMessage> results = Ui.Get<List<MapiMessage>>(search, "searchResultList");
        Assert.Equal(results.Select(m => m.Subject), Ui.Get<ListView>(search, "mailList").Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
        return results.Select(m => m.Subject).ToArray();
    }

    [Fact]
    public void Each_filter_keeps_just_its_matches()
    {
        List<MapiMessage> messages = Ui.Three();
        using (var search = new SearchMails(messages))
        {
            search.Show();
            // The mixed-case inputs "bOB", "carol" and "QUARTERLY" show that every text filter
            // matches case-insensitively and on any part of the field. For example, "QUARTERLY"
            // finds both "Quarterly Report" and "Re: quarterly report".
            Assert.Equal(new[] { "Quarterly Report" }, Search(search, "radioButtonTo", s => Ui.Get<TextBox>(s, "TO").Text = "bOB"));
            Assert.Equal(new[] { "Re: quarterly report" }, Search(search, "radioButtonFrom", s => Ui.Get<TextBox>(s, "From").Text = "carol"));
            Assert.Equal(new[] { "Quarterly Report", "Re: quarterly report" }, Search(search, "radioButtonSubject", s => Ui.Get<TextBox>(s, "Subject").Text = "QUARTERLY"));
            // Before and after are strict: the message at the picker's own moment is left out.
            Assert.Equal(new[] { "Quarterly Report" }, Search(search, "receivedBefore", s => Ui.Get<DateTimePicker>(s, "dateTimeBefore").Value = messages[1].DeliveryTime));
            Assert.Equal(new[] { "Lunch", "Re: quarterly report" }, Search(search, "receivedAfter", s => Ui.Get<DateTimePicker>(s, "dateTimeAfter").Value = messages[0].DeliveryTime));
            // On matches any time of that day.
            Assert.Equal(new[] { "Quarterly Report", "Lunch" }, Search(search, "receivedOn", s => Ui.Get<DateTimePicker>(s, "dateTimeOn").Value = new DateTime(2024, 3, 10, 12, 0, 0)));
            // The attachment filter needs no input, so the setter does nothing.
            Assert.Equal(new[] { "Quarterly Report" }, Search(search, "hasAttachments", s => { }));
        }
    }

    [Fact]
    public void Search_without_a_criterion_asks_for_one()
    {
        using (var search = new SearchMails(Ui.Three()))
        using (var windows = new Windows(search))
        {
            Ui.Get<Button>(search, "buttonSearch").PerformClick();
            Assert.Equal("Please Select A Search Criteria!", windows.Messages.Single());
            // With no criterion chosen, the search must leave the list empty and the Search button
            // enabled, so that the user can simply try again.
            Assert.Empty(Ui.Get<ListView>(search, "mailList").Items);
            Assert.True(Ui.Get<Button>(search, "buttonSearch").Enabled);
        }
    }

    [Fact]
    public void The_icon_shows_read_or_unread_with_or_without_attachments()
    {
        MapiMessage message = Ui.Three()[0];
        using (var search = new SearchMails(new List<MapiMessage>()))
        {
            int Icon(MapiMessageFlags flags)
            {
                // Flags has a private setter, so it is set by reflection on one message before
                // each icon is built.
                typeof(MapiMessage).GetProperty("Flags").SetValue(message, flags);
                return search.BuildListItem(message).ImageIndex;
            }
            // The four cases give the index as 2 for an unread message plus 1 for an attachment.
            // So read gives 0, read with an attachment gives 1, unread gives 2, and unread with an
            // attachment gives 3.
            Assert.Equal(0, Icon(MapiMessageFlags.MSGFLAG_READ));
            Assert.Equal(1, Icon(MapiMessageFlags.MSGFLAG_READ | MapiMessageFlags.MSGFLAG_HASATTACH));
            Assert.Equal(2, Icon(0));
            Assert.Equal(3, Icon(MapiMessageFlags.MSGFLAG_HASATTACH));
        }
    }
}
