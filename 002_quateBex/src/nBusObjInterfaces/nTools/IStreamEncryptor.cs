/*
 * Encrypts or decrypts a stream, returning a Stream for the result.
 */
using System.IO;

namespace quateBex.nBusObjInterfaces.nTools {
	public interface IStreamEncryptor {
		Stream EncryptStream(Stream stream);

		Stream DecryptStream(Stream stream);
	}
}
