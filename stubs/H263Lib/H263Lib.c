/* Stand-in for the native H263Lib that src/WebcamTex.cs calls: the H.263 decoding is handed to
 * libavcodec (its H.263 parser and decoder), and each picture is turned into BGR24 (blue first)
 * of the size given to H263Init by libswscale. The stream may arrive in pieces of any size. */
#include <libavcodec/avcodec.h>
#include <libavutil/log.h>
#include <libswscale/swscale.h>

static AVCodecContext *ctx;
static AVCodecParserContext *parser;
static AVPacket *pkt;
static AVFrame *frame;
static struct SwsContext *sws;
static int width, height;

void H263Init(int w, int h)
{
	const AVCodec *codec = avcodec_find_decoder(AV_CODEC_ID_H263);
	if (parser) av_parser_close(parser);
	avcodec_free_context(&ctx);
	av_packet_free(&pkt);
	av_frame_free(&frame);
	av_log_set_level(AV_LOG_ERROR);
	width = w;
	height = h;
	parser = av_parser_init(AV_CODEC_ID_H263);
	ctx = avcodec_alloc_context3(codec);
	avcodec_open2(ctx, codec, NULL);
	pkt = av_packet_alloc();
	frame = av_frame_alloc();
}

/* Feeds count bytes; returns 1 when at least one whole picture came out (the last one is in
 * outdata, width x height x 3 bytes), else 0. A picture is whole once the next one starts. */
int H263Decompress(const uint8_t *cdata, int count, uint8_t *outdata, int ocount)
{
	int got = 0;
	while (count > 0) {
		int used = av_parser_parse2(parser, ctx, &pkt->data, &pkt->size, cdata, count, AV_NOPTS_VALUE, AV_NOPTS_VALUE, 0);
		if (used < 0) break;
		cdata += used;
		count -= used;
		if (pkt->size == 0 || avcodec_send_packet(ctx, pkt) < 0) continue;
		while (avcodec_receive_frame(ctx, frame) == 0) {
			uint8_t *dst[1] = { outdata };
			int stride[1] = { width * 3 };
			if (ocount < width * height * 3) continue;
			sws = sws_getCachedContext(sws, frame->width, frame->height, frame->format, width, height, AV_PIX_FMT_BGR24, SWS_BILINEAR, NULL, NULL, NULL);
			sws_scale(sws, (const uint8_t *const *)frame->data, frame->linesize, 0, frame->height, dst, stride);
			got = 1;
		}
	}
	return got;
}
