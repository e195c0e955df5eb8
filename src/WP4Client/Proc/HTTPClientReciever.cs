/*
 * Reads the CGI's reply body from the stream that startRecieve built, already cut at
 * Content-Length and decrypted when needed. recieveDataBlock returns an exact count of bytes, and
 * transferRecieveData copies the wrapped HTTP response to the browser. Both wrap other errors in
 * WP4Exception but pass their own through unchanged.
 */
using System;
using System.IO;

namespace WebProxy4.WP4Client.Proc
{
	// WP4 Server CGIからの応答本文の受信
	class HTTPClientReciever
	{
		private Stream input;

		internal HTTPClientReciever(Stream input)
		{
			this.input = input;
		}

		internal byte[] recieveDataBlock(int len)
		{
			byte[] buf = new byte[len];
			int pt = 0;
			try
			{
				// Read may return fewer bytes than asked, so it loops; a 0 before len bytes means
				// the reply ended early.
				while (pt < len)
				{
					int n = input.Read(buf, pt, len - pt);
					if (n <= 0)
					{
						throw new WP4Exception("HTTPClientReciever:応答が途中で終わりました/" + pt + "/" + len);
					}
					pt += n;
				}
			}
			catch (WP4Exception)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new WP4Exception("HTTPClientReciever:受信エラー", e);
			}
			return buf;
		}

		// 内部ヘッダのh+bバイト(HTTPレスポンス)をブラウザへ転送する
		internal void transferRecieveData(NetSocket dst, WP4InnerHeader ihead)
		{
			// For example, h=200 and b=1000 copy 1200 bytes; a value that is not a number makes
			// long.Parse throw here, before the try, so it is not wrapped.
			long len = long.Parse(ihead.getIHead("h")) + long.Parse(ihead.getIHead("b"));
			try
			{
				HTTPCommon.transferData(input, dst.OutputStream, len, "HTTPClientReciever:応答が途中で終わりました");
			}
			catch (WP4Exception)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new WP4Exception("HTTPClientReciever:転送エラー", e);
			}
		}

		// Content-Lengthで終わる読み込みストリーム
		internal class LengthStream : Stream
		{
			private Stream stream;
			private long remain;

			internal LengthStream(Stream stream, long len)
			{
				this.stream = stream;
				this.remain = len;
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				// Once remain reaches 0 this reports end of stream even if the connection still
				// has bytes, so a CryptoStream above it sees the body end.
				if (remain <= 0)
				{
					return 0;
				}
				int n = stream.Read(buffer, offset, (int)Math.Min(count, remain));
				remain -= n;
				return n;
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		}
	}
}
