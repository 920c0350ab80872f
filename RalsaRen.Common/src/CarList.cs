/*
 * A list of CarListItem entries that can write itself to a text file as one readable block per
 * car, numbered from 1 in list order.
 */
using System.Collections.Generic;

namespace RalsaRen.Common
{
    /// <summary>
    /// This class is a storage list.
    /// </summary>
    public class CarList: List<CarListItem>
    {
        public CarList()
        {
        }

        public void Export(string filePath)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath);
            for (int i = 0; i < this.Count; i++)
            {
                CarListItem item = this[i];
                // Each block ends with two newlines, so records are separated by a blank line.
                sw.Write( string.Format("Result {0}\nID: {1}\nMake: {2}\nPrice: {3}\nDescription: {4}\nDetail link: {5}\nPicture link: {6}\n\n"
                    ,i + 1, item.CarListItemID,item.Make,item.Price,item.Description,item.DetailLink,item.PictureLink));
            }
            sw.Close();
        }

    }
}
