/*
 * Holds a table of protocol entries, each pairing a send header with a receive header, in a lazily
 * created singleton that loads itself from a JSON resource file. The lookups scan the list
 * linearly and return the first match or null, and edits are written back with SaveDataToFile.
 */
using System;
using System.Collections.Generic;

namespace GALMETOR
{
    [Serializable]
    public class ProtocolController
    {
        /// <summary>
        /// Replaced entirely by each LoadDataFromFile call.
        /// </summary>
        public List<ProtocolData> protocolDataList = new List<ProtocolData>();

        private ProtocolController()
        {
        }

        private static ProtocolController instance = null;
        public static ProtocolController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProtocolController();
                    // The private constructor and this first-use load mean every caller sees the
                    // data already read from the file.
                    instance.LoadDataFromFile();
                }
                return instance;
            }
        }

        public void LoadDataFromFile()
        {
            string path = PathConfigManager.GetProtocolConfigsJsonFileResourcePath();
            protocolDataList = AssetDataUtils.LoadJsonFileToAssetData<ProtocolData>(path);
        }

        public void SaveDataToFile()
        {
            string path = PathConfigManager.GetProtocolConfigsJsonFileResourcePath();
            // Writes the current list to the same path it was loaded from.
            AssetDataUtils.SaveAssetDataToJsonFile<ProtocolData>(protocolDataList, path, AssetsLoadSaveType.ResourcesAssets);
        }

        public ProtocolData GetProtocolDataBySendToServerHead(string sendToServerHead)
        {
            for (int i = 0; i < protocolDataList.Count; i++)
            {
                // Linear scan; if headers repeat, the earliest entry wins.
                if (protocolDataList[i].sendToServerHead == sendToServerHead)
                {
                    return protocolDataList[i];
                }
            }
            return null;
        }

        public ProtocolData GetProtocolDataByReceiveFromServerHead(string receiveFromServerHead)
        {
            for (int i = 0; i < protocolDataList.Count; i++)
            {
                if (protocolDataList[i].receiveFromServerHead == receiveFromServerHead)
                {
                    return protocolDataList[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One protocol entry: an id, the header sent to the server, the header expected back, and a
    /// description.
    /// </summary>
    [Serializable]
    public class ProtocolData
    {
        public int id;
        public string sendToServerHead;
        public string receiveFromServerHead;
        public string description;
    }
}
