using System;
using System.IO;
using RalsaRen.Common;
using Xunit;

namespace RalsaRen.Tests
{
    public class QueryEngineTests
    {
        [Fact]
        public void ExportWritesNumberedBlocks()
        {
            CarList cl = new CarList();
            for (int i = 1; i <= 2; i++)
            {
                CarListItem item = new CarListItem();
                item.CarListItemID = "id" + i;
                item.Make = "Make" + i;
                item.Price = "100" + i;
                cl.Add(item);
            }
            string path = Path.GetTempFileName();
            cl.Export(path);
            string text = File.ReadAllText(path);
            File.Delete(path);
            Assert.StartsWith("Result 1\nID: id1\nMake: Make1\nPrice: 1001\n", text);
            Assert.Contains("\n\nResult 2\nID: id2\nMake: Make2", text);
        }
    }
}
