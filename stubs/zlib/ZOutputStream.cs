// Stand-in for ComponentAce zlib: ZOutputStream, handing on to .NET's ZLibStream (no level: inflate what is written; with a level: deflate).
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
    public class ZOutputStream : IDisposable
    {
        private readonly Stream m_Output;
        private readonly MemoryStream m_Compressed;
        private ZLibStream m_Deflater;

        /// <summary>
        /// 解压：写入的是压缩数据，finish 时解压到输出流
        /// </summary>
        public ZOutputStream(Stream output)
        {
            m_Output = output;
            m_Compressed = new MemoryStream();
        }

        /// <summary>
        /// 压缩：写入的数据按级别压缩到输出流
        /// </summary>
        public ZOutputStream(Stream output, int level)
        {
            m_Output = output;
            // Any level but 0 gives CompressionLevel.Optimal in this stub, while ComponentAce zlib
            // hands levels 1 to 9 on to deflate.
            m_Deflater = new ZLibStream(output, level == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal, true);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (m_Deflater != null)
                m_Deflater.Write(buffer, offset, count);
            else
                m_Compressed.Write(buffer, offset, count);
        }

        public void finish()
        {
            if (m_Deflater != null)
            {
                m_Deflater.Dispose();
                m_Deflater = null;
            }
            else if (m_Compressed != null && m_Compressed.Length > 0)
            {
                m_Compressed.Position = 0;
                using (ZLibStream inflater = new ZLibStream(m_Compressed, CompressionMode.Decompress, true))
                    inflater.CopyTo(m_Output);
                m_Compressed.SetLength(0);
            }
        }

        public void Dispose()
        {
            finish();
        }
    }
}
