using System.IO;
using System.Linq;
using Xunit;

namespace TodoTool.Tests {
    public class TodoListTests {
        [Fact]
        public void SavedListLoadsBackWithEverything() {
            TodoList list = new TodoList();
            TodoItem shop = new TodoItem(list.CreateNewId(), "Shop", "Monday\r\nearly") { Expanded = true };
            // Line breaks in notes and the characters <, >, & and quotes in a text must survive
            // the round trip.
            TodoItem milk = new TodoItem(list.CreateNewId(), "Milk <2l> & \"fresh\"") { Status = TodoItemStatus.Done };
            list.Items.Add(shop);
            shop.Items.Add(milk);
            list.LastFocusedId = milk.Id;
            string path = Driver.TempFile();
            list.Save(path);

            TodoList loaded = new TodoList();
            Assert.True(loaded.Load(path));
            TodoItem shop2 = Assert.Single(loaded.Items);
            TodoItem milk2 = Assert.Single(shop2.Items);
            Assert.Equal((shop.Id, "Shop", "Monday\r\nearly", TodoItemStatus.Open, true), (shop2.Id, shop2.Text, shop2.LongText, shop2.Status, shop2.Expanded));
            Assert.Equal((milk.Id, milk.Text, "", TodoItemStatus.Done, false), (milk2.Id, milk2.Text, milk2.LongText, milk2.Status, milk2.Expanded));
            Assert.Same(shop2, milk2.Parent);
            Assert.Equal(milk.Id, loaded.LastFocusedId);
            // The id counter resumes after the largest loaded id, here milk's, the second one
            // created.
            Assert.Equal(milk.Id + 1, loaded.CreateNewId());
            Assert.False(loaded.Modified);
            Assert.False(loaded.SavingWillUpgrade);

            // Loading again, while another reader holds the file, replaces the items.
            using (new FileStream(path, FileMode.Open, FileAccess.Read)) {
                Assert.True(loaded.Load(path));
            }
            Assert.Single(loaded.Items);
        }

        [Fact]
        public void Version10FileGetsFreshIdsAndIsUpgradedBySaving() {
            TodoList list = new TodoList();
            Assert.True(list.Load(Driver.TempFile("<todo xmlns='http://www.todo-files.example/ns/todo/1.0'>"
                + "<item text='Shop' status='done'><longtext><![CDATA[a\nb]]></longtext><subitems>"
                + "<item text='Milk' status='done'><longtext><![CDATA[]]></longtext><subitems/></item>"
                + "</subitems></item><item text='Call' status='open'><longtext><![CDATA[]]></longtext><subitems/></item></todo>")));
            // A 1.0 file sets SavingWillUpgrade and has no focused item to restore.
            Assert.True(list.SavingWillUpgrade);
            Assert.Null(list.LastFocusedId);
            TodoItem shop = list.Items.First();
            TodoItem milk = Assert.Single(shop.Items);
            TodoItem call = list.Items.Last();
            // A bare line feed in 1.0 notes comes back as a carriage return and line feed.
            Assert.Equal(("a\r\nb", TodoItemStatus.Done), (shop.LongText, milk.Status));
            // The three loaded ids and the next new one are all different.
            Assert.Equal(4, new[] { shop.Id, milk.Id, call.Id, list.CreateNewId() }.Distinct().Count());

            string path = Driver.TempFile();
            list.Save(path);
            Assert.False(list.SavingWillUpgrade);
            // After saving, the file is written in the 1.1 format and the flag clears.
            Assert.Contains("todo/1.1", File.ReadAllText(path));
        }

        [Fact]
        public void ChangeDeepInTheTreeMakesListModifiedUntilSaved() {
            TodoList list = new TodoList();
            TodoItem top = new TodoItem(1, "top"), middle = new TodoItem(2, "middle"), leaf = new TodoItem(3, "leaf");
            list.Items.Add(top);
            top.Items.Add(middle);
            middle.Items.Add(leaf);
            string path = Driver.TempFile();
            list.Save(path);
            Assert.False(list.Modified);

            // Expanded raises no event of its own, yet the change still climbs from middle's
            // sub-items through top's to the list's own items.
            leaf.Expanded = true;
            Assert.True(list.Modified);
            list.Save(path);
            Assert.False(list.Modified);
            leaf.LongText = "note";
            Assert.True(list.Modified);
            list.Save(path);
            // Removal marks the list modified and clears the item's owner, so its Parent becomes
            // null.
            middle.Items.Remove(leaf);
            Assert.True(list.Modified);
            Assert.Null(leaf.Parent);
        }
    }
}
