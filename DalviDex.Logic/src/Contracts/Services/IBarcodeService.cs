using System.IO;
using DalviDex.Logic.Enumerations;

namespace DalviDex.Logic.Contracts.Services
{
	/// <summary>
	/// Interface que define el contrato del servicio de generación
	/// de códigos de barras
	/// </summary>
	public interface IBarcodeService
	{
        /// <summary>
        /// Retorna el código de barras en la plataforma
        /// </summary>
        /// <param name="text">Número del código</param>
        /// <param name="width">Ancho del código</param>
        /// <param name="height">Alto del código</param>
        /// <param name="barcodeType">Tipo de cófigo de barras, Ej. Code128</param>
        /// <returns>Stream de la imagen del código de barras</returns>
		Stream ConvertImageStream(string text, 
		                          int width = 300,
		                          int height = 130, 
		                          BarcodeType barcodeType = BarcodeType.Code128);
	}
}
